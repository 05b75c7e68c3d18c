/*
 * Wraps COM components from the host application so that an SDF file can be loaded into a variable
 * browser, attached to a platform, and have its parameters read or written through a DSParAccess
 * interface. The constructor fetches the variable browser and the parameter editor from one
 * hierarchy-browser component. Init must run next: it loads or reuses the signal tree and obtains
 * m_DSParAccess, which GetCurrentBoard, ReadParameter and WriteParameter each check for null.
 * ReadParameter also depends on IsApplicationRunning, which callers set. Dispose and the finalizer
 * release the component references with Marshal.ReleaseComObject.
 */
using System;
using System.Runtime.InteropServices;
using BusManagerDynamicalPart;
using SwampAssembly;
using BusMonitorViewHelper;
using System.IO;
using System.Windows.Forms;

namespace BusManagerWrapper
{
    public class DsParameterEditorWrapper : IDisposable
    {
        /// <summary>
        /// Host application used to look up components by name, both in the constructor and again
        /// in LoadVariableBrowser.
        /// </summary>
        private SwampAssembly._Application m_Application;
        private ComponentAssembly.ParameterEditor m_ParameterEditor;
        private ComponentAssembly.VariableBrowser m_VariableBrowser;
        /// <summary>
        /// IsSDFLoaded and LoadVariableBrowser each overwrite this, so it holds the tree for the
        /// most recently queried file, or null.
        /// </summary>
        private ComponentAssembly.SignalTree m_SignalTree;
        /// <summary>
        /// Stays null until Init obtains it from the variable browser.
        /// </summary>
        private DSParAccessAssembly.DSParAccess m_DSParAccess;
        private ErrorModuleSupporter.IErrorModuleSupporter m_ErrorModuleSupporter;
        /// <summary>
        /// Backing field for IsApplicationRunning; only the property setter writes it.
        /// </summary>
        private bool m_IsApplicationRunning;

        #region IDisposable Members

        public void Dispose()
        {
            // Releases only the four component references, and only those that really are COM
            // objects. m_Application and m_ErrorModuleSupporter are left alone, and unlike the
            // finalizer this method keeps the field values.
            if (null != m_ParameterEditor && Marshal.IsComObject(m_ParameterEditor))
                Marshal.ReleaseComObject(m_ParameterEditor);

            if (null != m_VariableBrowser && Marshal.IsComObject(m_VariableBrowser))
                Marshal.ReleaseComObject(m_VariableBrowser);

            if (null != m_SignalTree && Marshal.IsComObject(m_SignalTree))
                Marshal.ReleaseComObject(m_SignalTree);

            if (null != m_DSParAccess && Marshal.IsComObject(m_DSParAccess))
                Marshal.ReleaseComObject(m_DSParAccess);

            GC.Collect();
        }

        #endregion IDisposable Members

        /// <summary>
        /// Performs the same releases as Dispose, but nulls each field after releasing it so that
        /// its null check fails on any later pass.
        /// </summary>
        ~DsParameterEditorWrapper()
        {
            if (null != m_ParameterEditor && Marshal.IsComObject(m_ParameterEditor))
            {
                Marshal.ReleaseComObject(m_ParameterEditor);
                m_ParameterEditor = null;
            }

            if (null != m_VariableBrowser && Marshal.IsComObject(m_VariableBrowser))
            {
                Marshal.ReleaseComObject(m_VariableBrowser);
                m_VariableBrowser = null;
            }

            if (null != m_SignalTree && Marshal.IsComObject(m_SignalTree))
            {
                Marshal.ReleaseComObject(m_SignalTree);
                m_SignalTree = null;
            }

            if (null != m_DSParAccess && Marshal.IsComObject(m_DSParAccess))
            {
                Marshal.ReleaseComObject(m_DSParAccess);
                m_DSParAccess = null;
            }

            GC.Collect();
        }

        /// <summary>
        /// Both interfaces come from the single component returned for "HierarchyBrowser.Component"
        /// and are cast directly. m_DSParAccess and m_SignalTree stay null until Init.
        /// </summary>
        public DsParameterEditorWrapper(SwampAssembly._Application Application, ErrorModuleSupporter.IErrorModuleSupporter AErrorModuleSupporter)
        {
            m_Application = Application;
            m_ErrorModuleSupporter = AErrorModuleSupporter;
            TrcParserComponentAssembly.DSIComponent oDSIComponent = (TrcParserComponentAssembly.DSIComponent)m_Application.get_GetComponent("HierarchyBrowser.Component");
            m_VariableBrowser = (ComponentAssembly.VariableBrowser)(oDSIComponent.GetComponentInterfaceByString("{F760D744-0B39-11D2-9546-00609777269C}"));
            m_ParameterEditor = (ComponentAssembly.ParameterEditor)(oDSIComponent.GetComponentInterfaceByString("{25A91C53-8D10-11D3-9B80-009027412686}"));
        }

        private ComponentAssembly.SignalTree LoadVariableBrowser(string strFileName)
        {
            // set file for the trcparser
            TrcParserComponentAssembly.DSIComponent oDSIComponent = (TrcParserComponentAssembly.DSIComponent)(m_Application.get_GetComponent("TrcParser.Component"));
            // The parser interface loads the file. The browser's SignalTrees collection is then
            // queried with the same file-name string as key, so the tree returned is whatever the
            // browser registered under that exact string.
            TrcParserComponentAssembly.DSIParserInterface oDSIParserInterface = (TrcParserComponentAssembly.DSIParserInterface)(oDSIComponent.GetComponentInterfaceByString("{20285603-5749-11D1-9806-00609777269C}"));
            oDSIParserInterface.Load(strFileName);
            m_SignalTree = m_VariableBrowser.SignalTrees.Item(strFileName);
            // return the signal tree
            return m_SignalTree;
        }

        /// <summary>
        /// strCurrentBoard is set to "" first, so a call before Init has obtained DSParAccess
        /// yields "" and false.
        /// </summary>
        public bool GetCurrentBoard(out string strCurrentBoard)
        {
            strCurrentBoard = "";
            if (m_DSParAccess == null)
                return false;

            ((DSParAccessAssembly.IDSParAccess2)m_DSParAccess).GetPlatformName(out strCurrentBoard);
            return true;
        }

        public bool Init(string strSDFFile, string strCurrentBoard, ApplicationBoardStatus AppBoardStatus, int iMode, out bool bApplicationIsRunning)
        {
            bool retVal = false;
            bool bValidPlatform = false;
            bool bNoBoard = false;
            long lErrorCode = 0;
            bApplicationIsRunning = false;

            // load the SDF File
            if (false == IsSDFLoaded(strSDFFile))
            {
                // A tree that is already loaded is reused; only unknown files go through the
                // parser. A null tree ends Init with false before DSParAccess is requested.
                m_SignalTree = LoadVariableBrowser(strSDFFile);

                if (m_SignalTree == null)
                    return false;
             }

            // get the DSParAccess instance
            m_DSParAccess = (DSParAccessAssembly.DSParAccess)m_VariableBrowser.GetInterfaceByString("{86DB47F6-E6D9-4B49-8800-C9700D06DA1C}");
            // A null DSParAccess is only logged here; Init carries on with the remaining steps.
            if (m_DSParAccess == null)
            {
                // create log
                m_ErrorModuleSupporter.CreateLog((long)DSErrorConstants.IDS_DSPARACCESS_ERROR, null, null, ErrorModuleSupporter.DSERRBMW_DialogEnum.DSERRBMW_LOG, ref lErrorCode);
                retVal = false;
            }

            // Check if the application is already running on the selected platform
            ApplicationBoardStatus.EAPPSTATUS eAppStatus = ApplicationBoardStatus.EAPPSTATUS.APP_NOT_AVAILABLE;
            // Without a status object the application counts as not available, so
            // bApplicationIsRunning starts out false.
            if (AppBoardStatus != null)
               eAppStatus= AppBoardStatus.GetAppBoardStatus(strSDFFile, strCurrentBoard);

            bApplicationIsRunning = (eAppStatus == ApplicationBoardStatus.EAPPSTATUS.APP_RUNNING_ONBOARD);

            // assign the platform , for reading parameter
            if ((iMode == 0) && (false == bApplicationIsRunning))
            {
                // The platform is assigned only in mode 0 when the application is not already
                // running. This call is the only place retVal becomes true, so every other path
                // returns false even if later steps succeed.
                retVal = m_VariableBrowser.AssignPlatform(strSDFFile, strCurrentBoard);
                // Example: a board named "NoBoard" upper-cases to "NOBOARD" and sets bNoBoard. A
                // successful AssignPlatform then still leaves bApplicationIsRunning false, and no
                // preparation is attempted in this block.
                bNoBoard = ("NOBOARD" == strCurrentBoard.ToUpper());
                bApplicationIsRunning = ((retVal == true) && (bNoBoard == false));
                if (bApplicationIsRunning)
                {
                    try
                    {
                        ((DSParAccessAssembly.IDSParAccess2)m_DSParAccess).PrepareToReadAndWrite2(strSDFFile);
                        bValidPlatform = true;
                    }
                    catch (Exception)
                    {
                        bValidPlatform = false;
                    }
                }
            }

            // Whether the first attempt failed or was skipped, PrepareToReadAndWrite2 is tried
            // once more. Its exceptions are swallowed, and bValidPlatform has no effect on the
            // return value.
            if (!bValidPlatform)
            {
                try
                {
                    ((DSParAccessAssembly.IDSParAccess2)m_DSParAccess).PrepareToReadAndWrite2(strSDFFile);
                    bValidPlatform = true;
                }
                catch (Exception)
                {
                    bValidPlatform = false;
                }
            }

            // bNoBoard is set only in the mode-0 branch, so in any other mode this warning depends
            // on the running state alone. A NOBOARD board suppresses it only in mode 0.
            if ((m_DSParAccess != null) && (iMode != 0) && (bApplicationIsRunning == false) && (!bNoBoard))
            {
                // create a warning message
                ErrorModuleSupporter.DSERRBMW_UserEnum Selected = new ErrorModuleSupporter.DSERRBMW_UserEnum();
                m_ErrorModuleSupporter.CreateWarning((long)DSErrorConstants.IDS_INANIMATIONMODE_INFO, null, null, ErrorModuleSupporter.DSERRBMW_DialogEnum.DSERRBMW_MESSAGEBOX, ref lErrorCode);
                m_ErrorModuleSupporter.DisplayLastError(lErrorCode, true, ref Selected);
            }

            // retVal == true if SDF is loaded & platform is assigned
            return retVal;
        }

        /// <summary>
        /// Has a side effect: m_SignalTree is replaced by the lookup result, and becomes null for
        /// an unknown file.
        /// </summary>
        public bool IsSDFLoaded(string strSDFFile)
        {
            m_SignalTree = m_VariableBrowser.SignalTrees.Item(strSDFFile);
            return null != m_SignalTree;
        }

        public Boolean WriteParameter(String strParameter, Object strValue)
        {
            // The value 1 selects the actual value according to the inline note. The method
            // returns true in every case, including when m_DSParAccess is null and nothing is
            // written.
            if (m_DSParAccess != null)
                ((DSParAccessAssembly.IDSParAccess2)m_DSParAccess).WriteParameter2(strParameter, strValue, 1); //1- Actual, 2 - Model

            return true;
        }

        public bool ReadParameter(string strParameter, out object pvarValue)
        {
            pvarValue = null;
            // A read happens only when Init has obtained DSParAccess and IsApplicationRunning is
            // true. A null result is logged with the parameter name, and the return value reports
            // whether pvarValue is non-null.
            if ((m_DSParAccess != null) && (IsApplicationRunning == true))
            {
                ((DSParAccessAssembly.IDSParAccess2)m_DSParAccess).ReadParameter2(strParameter, out pvarValue, 1); //1- Actual, 2 - Model
                if (null == pvarValue)
                {
                    long ErrorCode = 0;
                    m_ErrorModuleSupporter.CreateLog((long)DSErrorConstants.IDS_READPARAM_ERROR, strParameter, null, ErrorModuleSupporter.DSERRBMW_DialogEnum.DSERRBMW_LOG, ref ErrorCode);
                }
            }
            return (null != pvarValue);
        }

        /// <summary>
        /// Init reports the running state only through its out parameter. A caller must copy that
        /// value here before ReadParameter will read anything.
        /// </summary>
        public bool IsApplicationRunning
        {
            get
            {
                return m_IsApplicationRunning;
            }
            set
            {
                m_IsApplicationRunning = value;
            }
        }
    }
}
