/*
 * Keeps filter settings grouped by controller name, each group keyed by a 16-bit filter ID drawn
 * from one DsUniqueIDGenerator shared by all controllers. New settings get a generated ID, while
 * saved ones are restored under the ID they carry and that ID is passed to the generator with
 * AddID; removals pass IDs back with RemoveID or RemoveAll. Lookups, updates and removals of a
 * missing controller or ID create an error through the IErrorModuleSupporter and display it
 * instead of throwing. A walk over one controller's filters needs GetStartPosition first, then
 * repeated GetNextAssoc calls, which share the pending-ID list and the current-dictionary field.
 */
using System.Collections.Generic;
using ErrorModuleSupporter;
using TelematicsComponents.MessageFilterSettingsLib;
namespace BusManagerWrapper
{
    public class DsFilterSettingsDataHandler
    {
        //Globals
        private DsUniqueIDGenerator m_DsUniqueIDGenerator;
        /// <summary>
        /// IDs still to be handed out in the current walk; GetStartPosition refills it and each
        /// GetNextAssoc call removes its first entry.
        /// </summary>
        private List<ushort> m_listFilterIDs;
        /// <summary>
        /// Refers to the same dictionary object as the walked controller's entry in the outer map,
        /// not a copy, and is set to null when GetNextAssoc ends the walk.
        /// </summary>
        private Dictionary<ushort, DsFilterSettingsData> m_dictFIDVsDsFilterSettingsData;
        /// <summary>
        /// Outer key is the controller name, inner key the filter ID; GetUniqueIDs checks a new ID
        /// only against the inner dictionary of its own controller, although all controllers draw
        /// from one generator.
        /// </summary>
        private Dictionary<string, Dictionary<ushort, DsFilterSettingsData>> m_dictCIDVsdictFIDVsFilterSettingsData;
        private ErrorModuleSupporter.IErrorModuleSupporter m_ErrorModuleSupporter;
        #region Constructor

        public DsFilterSettingsDataHandler(ErrorModuleSupporter.IErrorModuleSupporter AErrorModuleSupporter)
        {
            m_listFilterIDs = new List<ushort>();
            m_DsUniqueIDGenerator = new DsUniqueIDGenerator();
            m_dictCIDVsdictFIDVsFilterSettingsData = new Dictionary<string, Dictionary<ushort, DsFilterSettingsData>>();
            m_ErrorModuleSupporter = AErrorModuleSupporter;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// AddNewFilterSetting
        /// </summary>
        /// <param name="a_DsFilterSettingsData"></param>
        /// <returns></returns>
        public ushort AddNewFilterSetting(string a_sControllerName, DsFilterSettingsData a_DsFilterSettingsData)
        {
            ushort ui16FilterID = 0;
            Dictionary<ushort, DsFilterSettingsData> dictDsFilterSetting = null;
            long lErrorId = 0;

            // A 0 from the generator means no ID was available; the method then only creates a
            // warning, which is not displayed, and returns 0 without storing anything.
            ui16FilterID = m_DsUniqueIDGenerator.GetUniqueID();
            if (ui16FilterID != 0)
            {
                // The first setting for a controller creates that controller's inner dictionary.
                if (m_dictCIDVsdictFIDVsFilterSettingsData.ContainsKey(a_sControllerName) == false)
                {
                    dictDsFilterSetting = new Dictionary<ushort, DsFilterSettingsData>();
                    m_dictCIDVsdictFIDVsFilterSettingsData.Add(a_sControllerName, dictDsFilterSetting);
                }
                else
                {
                    dictDsFilterSetting = m_dictCIDVsdictFIDVsFilterSettingsData[a_sControllerName];
                }

                // Draws again while the ID is already a key in this controller's dictionary, for
                // example an ID placed there by LoadSavedFilterSetting; the data object's FilterID
                // is then overwritten so it matches the key.
                ui16FilterID = GetUniqueIDs(ui16FilterID, dictDsFilterSetting);
                a_DsFilterSettingsData.FilterID = System.Convert.ToUInt16(ui16FilterID);
                // Add cannot meet a duplicate key here because GetUniqueIDs has just checked for
                // it.
                dictDsFilterSetting.Add(ui16FilterID, a_DsFilterSettingsData);
            }
            else
            {
                m_ErrorModuleSupporter.CreateWarning(System.Convert.ToInt64(DSErrorConstants.IDS_GETINVALIDFILTERID_ERROR), null,
                                                     null, ErrorModuleSupporter.DSERRBMW_DialogEnum.DSERRBMW_DIALOG0,
                                                     ref lErrorId);
            }

            return ui16FilterID;
        }

        /// <summary>
        /// SetFilterSetting
        /// </summary>
        /// <param name="a_ui16FilterID"></param>
        /// <param name="a_DsFilterSettingsData"></param>
        /// <returns></returns>
        public bool SetFilterSetting(string a_sControllerName, ushort a_ui16FilterID,
                                     DsFilterSettingsData a_DsFilterSettingsData)
        {
            bool bResult = false;
            Dictionary<ushort, DsFilterSettingsData> dictDsFilterSetting = null;
            long lErrorId = 0;
            ErrorModuleSupporter.DSERRBMW_UserEnum pressedBut = DSERRBMW_UserEnum.DSERRBMW_USEROK;

            // Returns true only when both the controller and the filter ID are present; either
            // missing case creates an update error and shows it with DisplayLastError before
            // returning false.
            if (m_dictCIDVsdictFIDVsFilterSettingsData.ContainsKey(a_sControllerName))
            {
                dictDsFilterSetting = m_dictCIDVsdictFIDVsFilterSettingsData[a_sControllerName];
                if (dictDsFilterSetting.ContainsKey(a_ui16FilterID))
                {
                    bResult = true;
                }
                else
                {
                    m_ErrorModuleSupporter.CreateError(System.Convert.ToInt64(DSErrorConstants.IDS_UPDATE_FILTERDATA_ERROR),
                                                       null, null,
                                                       ErrorModuleSupporter.DSERRBMW_DialogEnum.DSERRBMW_DIALOG0,
                                                       ref lErrorId);
                    m_ErrorModuleSupporter.DisplayLastError(lErrorId, true, ref pressedBut);
                }
            }
            else
            {
                m_ErrorModuleSupporter.CreateError(System.Convert.ToInt64(DSErrorConstants.IDS_UPDATE_FILTERDATA_ERROR),
                                                   null, null,
                                                   ErrorModuleSupporter.DSERRBMW_DialogEnum.DSERRBMW_DIALOG0,
                                                   ref lErrorId);
                m_ErrorModuleSupporter.DisplayLastError(lErrorId, true, ref pressedBut);
            }
            return bResult;
        }

        /// <summary>
        /// RemoveFilterSetting
        /// </summary>
        /// <param name="a_ui16FilterID"></param>
        /// <returns></returns>
        public bool RemoveFilterSetting(string a_sControllerName, ushort a_ui16FilterID)
        {
            bool bResult = false;
            Dictionary<ushort, DsFilterSettingsData> dictDsFilterSetting = null;
            long lErrorId = 0;
            ErrorModuleSupporter.DSERRBMW_UserEnum pressedBut = DSERRBMW_UserEnum.DSERRBMW_USEROK;

            // Same two-level check as SetFilterSetting, reporting a delete error when the
            // controller or the ID is missing.
            if (m_dictCIDVsdictFIDVsFilterSettingsData.ContainsKey(a_sControllerName))
            {
                dictDsFilterSetting = m_dictCIDVsdictFIDVsFilterSettingsData[a_sControllerName];
                if (dictDsFilterSetting.ContainsKey(a_ui16FilterID))
                {
                    dictDsFilterSetting.Remove(a_ui16FilterID);
                    // The ID goes back to the generator only after it has been removed from this
                    // controller, so a failed lookup leaves the generator untouched.
                    m_DsUniqueIDGenerator.RemoveID(a_ui16FilterID);
                    bResult = true;
                }
                else
                {
                    m_ErrorModuleSupporter.CreateError(System.Convert.ToInt64(DSErrorConstants.IDS_DELETEFILTER_ERROR),
                                                       null, null,
                                                       ErrorModuleSupporter.DSERRBMW_DialogEnum.DSERRBMW_DIALOG0,
                                                       ref lErrorId);
                    m_ErrorModuleSupporter.DisplayLastError(lErrorId, true, ref pressedBut);
                }
            }
            else
            {
                m_ErrorModuleSupporter.CreateError(System.Convert.ToInt64(DSErrorConstants.IDS_DELETEFILTER_ERROR),
                                                   null, null,
                                                   ErrorModuleSupporter.DSERRBMW_DialogEnum.DSERRBMW_DIALOG0,
                                                   ref lErrorId);
                m_ErrorModuleSupporter.DisplayLastError(lErrorId, true, ref pressedBut);
            }
            return bResult;
        }

        public bool RemoveFilterSettingsForController(string a_sControllerName)
        {
            bool returnElement = false;
            // Drops the controller's whole inner dictionary; an unknown name returns false and
            // creates no error.
            if (m_dictCIDVsdictFIDVsFilterSettingsData.ContainsKey(a_sControllerName))
            {
                m_dictCIDVsdictFIDVsFilterSettingsData.Remove(a_sControllerName);
                returnElement = true;
            }
            return returnElement;
        }

        /// <summary>
        /// RemoveAllFilterSettings
        /// </summary>
        /// <returns></returns>
        public bool RemoveAllFilterSettings()
        {
            // Always returns true; the map is cleared and RemoveAll is called on the generator in
            // the same call.
            bool bResult = true;
            m_dictCIDVsdictFIDVsFilterSettingsData.Clear();
            m_DsUniqueIDGenerator.RemoveAll();
            return bResult;
        }

        /// <summary>
        /// GetFilterSetting
        /// </summary>
        /// <param name="a_ui16FilterID"></param>
        /// <returns></returns>
        public DsFilterSettingsData GetFilterSetting(string a_sControllerName, ushort a_ui16FilterID)
        {
            DsFilterSettingsData DSFilterSetting = null;
            Dictionary<ushort, DsFilterSettingsData> dictDsFilterSetting = null;
            long lErrorId = 0;
            ErrorModuleSupporter.DSERRBMW_UserEnum pressedBut = DSERRBMW_UserEnum.DSERRBMW_USEROK;

            // Returns null when the controller or the ID is missing, after displaying a loading
            // error, so callers must check for null.
            if (m_dictCIDVsdictFIDVsFilterSettingsData.ContainsKey(a_sControllerName))
            {
                dictDsFilterSetting = m_dictCIDVsdictFIDVsFilterSettingsData[a_sControllerName];
                if (dictDsFilterSetting.ContainsKey(a_ui16FilterID))
                {
                    DSFilterSetting = dictDsFilterSetting[a_ui16FilterID];
                }
                else
                {
                    m_ErrorModuleSupporter.CreateError(System.Convert.ToInt64(DSErrorConstants.IDS_LOADINGFILTER_ERROR),
                                                       null, null,
                                                       ErrorModuleSupporter.DSERRBMW_DialogEnum.DSERRBMW_DIALOG0,
                                                       ref lErrorId);
                    m_ErrorModuleSupporter.DisplayLastError(lErrorId, true, ref pressedBut);
                }
            }
            else
            {
                m_ErrorModuleSupporter.CreateError(System.Convert.ToInt64(DSErrorConstants.IDS_LOADINGFILTER_ERROR),
                                                   null, null,
                                                   ErrorModuleSupporter.DSERRBMW_DialogEnum.DSERRBMW_DIALOG0,
                                                   ref lErrorId);
                m_ErrorModuleSupporter.DisplayLastError(lErrorId, true, ref pressedBut);
            }
            return DSFilterSetting;
        }

        /// <summary>
        /// Must be called before GetNextAssoc; an unknown controller returns false and leaves the
        /// walk state as it was.
        /// </summary>
        public bool GetStartPosition(string a_sControllerName)
        {
            bool bResult = false;
            if (m_dictCIDVsdictFIDVsFilterSettingsData.ContainsKey(a_sControllerName))
            {
                m_dictFIDVsDsFilterSettingsData = new Dictionary<ushort, DsFilterSettingsData>();
                // The walk reads through this shared reference, so removing one of the snapshot
                // IDs from the controller before GetNextAssoc reaches it makes that later lookup
                // throw KeyNotFoundException.
                m_dictFIDVsDsFilterSettingsData = m_dictCIDVsdictFIDVsFilterSettingsData[a_sControllerName];
                m_listFilterIDs.Clear();
                foreach (KeyValuePair<ushort, DsFilterSettingsData> pair in m_dictFIDVsDsFilterSettingsData)
                {
                    // The list is cleared first, so IDs left by an unfinished walk are dropped.
                    m_listFilterIDs.Add(pair.Key);
                }
                bResult = true;
            }

            return bResult;
        }

        /// <summary>
        /// Hands out IDs in snapshot order, removing each from the list, and returns true only
        /// while more IDs remain after the current one, so the call that yields the last filter
        /// already returns false. With IDs 3 and 7: the first call yields 3 and returns true; the
        /// second yields 7, returns false and nulls the dictionary reference; a third call returns
        /// false and leaves the ref arguments unchanged.
        /// </summary>
        public bool GetNextAssoc(ref ushort a_ui16FilterID, ref DsFilterSettingsData a_DsFilterSettingsData)
        {
            bool bResult = false;
            ushort ui16Pos = 0;

            if (m_listFilterIDs.Count > 0)
            {
                if (m_listFilterIDs.Count > 0)
                {
                    ui16Pos = m_listFilterIDs[0];

                    a_ui16FilterID = ui16Pos;
                    a_DsFilterSettingsData = m_dictFIDVsDsFilterSettingsData[ui16Pos];
                }
                m_listFilterIDs.RemoveAt(0);
                if (m_listFilterIDs.Count > 0)
                {
                    bResult = true;
                }
            }
            else
            {
                bResult = false;
            }

            if (bResult == false)
            {
                // Once the walk has ended, further calls without a new GetStartPosition find an
                // empty list and return false.
                m_dictFIDVsDsFilterSettingsData = null;
            }

            return bResult;
        }

        public DsFilterSettingsData[] GetFilterSettingData()
        {
            // Counts first so the array is sized exactly; for example, controllers with 2 and 3
            // filters give a 5-element array, filled in dictionary enumeration order and without
            // the controller names.
            int i = 0;
            foreach (KeyValuePair<string, Dictionary<ushort, DsFilterSettingsData>> kvp in m_dictCIDVsdictFIDVsFilterSettingsData)
            {
                i += kvp.Value.Count;
            }
            DsFilterSettingsData[] a_DsFilterSettingsData = new DsFilterSettingsData[i];
            i = 0;
            foreach (KeyValuePair<string, Dictionary<ushort, DsFilterSettingsData>> kvp in m_dictCIDVsdictFIDVsFilterSettingsData)
            {
                foreach (KeyValuePair<ushort, DsFilterSettingsData> pair in kvp.Value)
                {
                    a_DsFilterSettingsData[i] = pair.Value;
                    i++;
                }
            }

            return a_DsFilterSettingsData;
        }

        /// <summary>
        /// Restores a saved setting under the ID it carries instead of a new generated one, and
        /// reserves that ID in the generator. A duplicate ID or an ID too big for ushort is
        /// dropped without any error.
        /// </summary>
        public void LoadSavedFilterSetting(string a_sControllerName, DsFilterSettingsData a_DsFilterSettingsData)
        {
            // This conversion runs before the try block, so any exception it throws reaches the
            // caller.
            ushort a_ui16FilterID = System.Convert.ToUInt16(a_DsFilterSettingsData.FilterID);
            Dictionary<ushort, DsFilterSettingsData> dictDsFilterSetting = null;
            try
            {
                if (m_dictCIDVsdictFIDVsFilterSettingsData.ContainsKey(a_sControllerName) == false)
                {
                    dictDsFilterSetting = new Dictionary<ushort, DsFilterSettingsData>();
                    // Assigning through the indexer acts like Add here, because the key was just
                    // found to be absent.
                    m_dictCIDVsdictFIDVsFilterSettingsData[a_sControllerName] = dictDsFilterSetting;
                }
                else
                {
                    dictDsFilterSetting = m_dictCIDVsdictFIDVsFilterSettingsData[a_sControllerName];
                }

                // A duplicate ID makes Add throw, so AddID is skipped and the catch swallows the
                // exception; the generator only receives IDs that were actually stored.
                dictDsFilterSetting.Add(a_ui16FilterID, a_DsFilterSettingsData);
                m_DsUniqueIDGenerator.AddID(a_ui16FilterID);
            }
            catch (System.Exception)
            {
            }
        }

        public bool ActivateDeActivateAllFilterSettings(bool a_bStatus, string a_sControllerName)
        {
            bool bResult = false;
            Dictionary<ushort, DsFilterSettingsData> dictActiveFilters = null;
            // Sets FilterActive on every filter of the controller; the result is true only when
            // activating at least one filter, while deactivating, an unknown controller or an
            // empty controller all return false.
            if (m_dictCIDVsdictFIDVsFilterSettingsData.ContainsKey(a_sControllerName))
            {
                dictActiveFilters = m_dictCIDVsdictFIDVsFilterSettingsData[a_sControllerName];
                foreach (KeyValuePair<ushort, DsFilterSettingsData> pair in dictActiveFilters)
                {
                    if (a_bStatus)
                    {
                        pair.Value.FilterActive = true;
                        bResult = true;
                    }
                    else
                    {
                        pair.Value.FilterActive = false;
                    }
                }
            }
            return bResult;
        }

        public bool ActivateDeActivateFilterSetting(string controllerName, ushort filterID, bool a_bStatus)
        {
            bool bResult = false;
            Dictionary<ushort, DsFilterSettingsData> dictActiveFilters = null;
            if (m_dictCIDVsdictFIDVsFilterSettingsData.ContainsKey(controllerName))
            {
                dictActiveFilters = m_dictCIDVsdictFIDVsFilterSettingsData[controllerName];
                foreach (KeyValuePair<ushort, DsFilterSettingsData> pair in dictActiveFilters)
                {

                    // Matches by scanning rather than by key lookup, and also requires the stored
                    // ControllerName property to equal the map key, so a setting stored under a
                    // key that differs from its ControllerName is never changed; true is returned
                    // only for an activation that matched.
                    if (pair.Value.ControllerName == controllerName && (System.Convert.ToUInt16(pair.Value.FilterID)) == filterID)
                    {
                        if (a_bStatus)
                        {
                            pair.Value.FilterActive = true;
                            bResult = true;
                        }
                        else
                        {
                            pair.Value.FilterActive = false;
                        }
                    }

                }
            }
            return bResult;
        }

        public bool CheckFilterNames(string a_sControllerName, string a_sFilterName, string filterID)
        {
            bool bFound = false;
            if (m_dictCIDVsdictFIDVsFilterSettingsData.ContainsKey(a_sControllerName))
            {
                foreach (KeyValuePair<ushort, DsFilterSettingsData> pair in m_dictCIDVsdictFIDVsFilterSettingsData[a_sControllerName])
                {
                    // The entry whose FilterID equals filterID is skipped, so a filter keeping its
                    // own name is not reported as a clash. Names match after lower-casing and
                    // trimming, e.g. " Engine " and "engine". filterID is parsed with
                    // Convert.ToUInt32 for each entry, so a non-numeric string throws
                    // FormatException and null counts as 0.
                    if ((pair.Value.FilterID != System.Convert.ToUInt32(filterID)) && (pair.Value.FilterName.ToLower().Trim() == a_sFilterName.ToLower().Trim()))
                    {
                        bFound = true;
                        break;
                    }
                }
            }
            return bFound;
        }

        public bool CheckFilterNames(string a_sControllerName, string a_sFilterName)
        {
            bool bFound = false;
            if (m_dictCIDVsdictFIDVsFilterSettingsData.ContainsKey(a_sControllerName))
            {
                // Same lower-cased, trimmed name test without excluding any filter; an unknown
                // controller returns false.
                foreach (KeyValuePair<ushort, DsFilterSettingsData> pair in m_dictCIDVsdictFIDVsFilterSettingsData[a_sControllerName])
                {
                    if ((pair.Value.FilterName.ToLower().Trim() == a_sFilterName.ToLower().Trim()))
                    {
                        bFound = true;
                        break;
                    }
                }
            }
            return bFound;
        }

        public bool CheckLogFileName(string a_sLogFileName)
        {
            bool bFound = false;
            // Searches every controller, not just one, and ignores filters whose IsGlobalFilter is
            // true; the file names are lower-cased and trimmed on both sides before comparing.
            foreach (KeyValuePair<string, Dictionary<ushort, DsFilterSettingsData>> lowerPair in m_dictCIDVsdictFIDVsFilterSettingsData)
            {
                foreach (KeyValuePair<ushort, DsFilterSettingsData> pair in m_dictCIDVsdictFIDVsFilterSettingsData[lowerPair.Key])
                {
                    if (pair.Value.IsGlobalFilter == false && pair.Value.FilterLogSettings.FilterLogFileName.ToLower().Trim() == a_sLogFileName.Trim().ToLower())
                    {
                        bFound = true;
                        break;
                    }
                }
                // The inner break only leaves the current controller, so this second break is what
                // stops the outer loop.
                if (bFound == true) { break; }
            }
            return bFound;
        }

        public bool CheckLogFileName(string a_sLogFileName, string filterID)
        {
            bool bFound = false;
            foreach (KeyValuePair<string, Dictionary<ushort, DsFilterSettingsData>> lowerPair in m_dictCIDVsdictFIDVsFilterSettingsData)
            {
                foreach (KeyValuePair<ushort, DsFilterSettingsData> pair in m_dictCIDVsdictFIDVsFilterSettingsData[lowerPair.Key])
                {
                    // Same search as the one-argument overload, but skipping the filter with the
                    // given ID, which is parsed per entry as in CheckFilterNames.
                    if ((pair.Value.FilterID != System.Convert.ToUInt32(filterID)) && pair.Value.IsGlobalFilter == false && pair.Value.FilterLogSettings.FilterLogFileName.ToLower().Trim() == a_sLogFileName.Trim().ToLower())
                    {
                        bFound = true;
                        break;
                    }
                }
                if (bFound == true) { break; }
            }
            return bFound;
        }

        public int GetFilterCountForController(string a_sControllerName)
        {
            int count = 0;
            // Returns 0 both for an unknown controller and for a controller with no filters.
            if (m_dictCIDVsdictFIDVsFilterSettingsData.ContainsKey(a_sControllerName))
            {
                count = m_dictCIDVsdictFIDVsFilterSettingsData[a_sControllerName].Values.Count;
            }
            return count;
        }
        #endregion
        #region Private Methods

        /// <summary>
        /// Keeps asking the generator until the candidate is not a key of the given dictionary; a
        /// null dictionary returns the candidate unchanged.
        /// </summary>
        private ushort GetUniqueIDs(ushort a_uint16UniqueID, Dictionary<ushort, DsFilterSettingsData> a_dictDsFilterSetting)
        {
            if (a_dictDsFilterSetting != null)
            {
                while (a_dictDsFilterSetting.ContainsKey(a_uint16UniqueID))
                {
                    a_uint16UniqueID = m_DsUniqueIDGenerator.GetUniqueID();
                }
            }
            return a_uint16UniqueID;
        }

        #endregion
    }
}
