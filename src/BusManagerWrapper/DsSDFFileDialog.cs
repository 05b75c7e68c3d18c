/*
 * Lets the user choose a file and a platform, in one of two modes set by DIALOGTYPE: creating a
 * CAN configuration from an SDF file, or opening a saved XML configuration. GivenFileValid checks
 * the path text, the file's existence and its extension, then gathers the RTI documents and
 * configured platforms, either through the document wrapper (SDF) or by loading the file with
 * DSCANMMDocumentManager (XML). The platform button passes the registered platforms to
 * DsPlatformSelectionDialog, and selecting a file may preset "NoBoard". OK repeats the file check,
 * requires a platform, locates and compiles an XSD, and validates every gathered RTI document
 * against it, collecting errors in m_listErrorLog. Callers read PathName and SelectedPlatform
 * after an OK result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using dSPACE.CANMMGUI.DSDocumentManager;

namespace BusManagerWrapper
{
    /// <summary>
    /// Dialog to select a sdf file
    /// </summary>
    public class DsSDFFileDialog : System.Windows.Forms.Form
    {
        private const string PathOfCancfg = "_RTICANMM.cancfg";

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Set once in the constructor; it picks the title, label, file filter, required extension,
        /// how documents are gathered and the help topic.
        /// </summary>
        private DIALOGTYPE m_enumDialogType;
        private string m_sDialogTitle = "";
        private string m_sLocationLabel = "";

        private System.Windows.Forms.Label lblLocation;
        private System.Windows.Forms.TextBox txtPathName;
        private System.Windows.Forms.Button btnSelectFile;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.Label lblSelectPlatform;
        private System.Windows.Forms.Button btnSelectPlatForm;
        private System.Windows.Forms.TextBox txtPlatform;
        private DsBusManagerDocWrapper m_oDocWrapper;
        private ErrorModuleSupporter.IErrorModuleSupporter m_ErrorModuleSupporter;

        /// <summary>
        /// Result of IsValidXmlFormat; set true before reading, then cleared by ValidateXMLCallBack
        /// at the error limit, by any exception, or when the log is not empty after a document.
        /// </summary>
        private bool m_bIsXmlVsSchemaValidated;
        /// <summary>
        /// Pass/fail of the last ValidateSchema call; btnOK_Click reads it to tell a bad schema
        /// from a bad document.
        /// </summary>
        private bool m_bIsSchemaValidated;
        /// <summary>
        /// Only holds a schema for the time it is in use: ValidateSchema sets it back to null, and
        /// IsValidXmlFormat reads it again for each document.
        /// </summary>
        private XmlSchema m_scXMLSchema;
        private static readonly String ErrorDescText = "Description";
        private static readonly String LineNumberText = "Line Number";
        private static readonly String OffsetSpaces = "          ";
        /// <summary>
        /// Validation of a document stops once the log holds this many entries; with 10, the tenth
        /// error clears the flag and ends the read loop.
        /// </summary>
        private static readonly int MinErrorCount = 10;


        /// <summary>
        /// One entry per validation message with its line number; emptied at the start of each
        /// IsValidXmlFormat run and formatted by GetErrorReport.
        /// </summary>
        List<ErrorLog> m_listErrorLog = new List<ErrorLog>(); 

        /// <summary>
        /// Paths that IsValidXmlFormat validates; in SDF mode it is replaced only by a non-empty
        /// result, so an empty result keeps the documents from an earlier check.
        /// </summary>
        private string[] m_arrRTIDocuments;
        private string[] m_arrConfiguredPlatforms;
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
		{
            this.lblLocation = new System.Windows.Forms.Label();
            this.txtPathName = new System.Windows.Forms.TextBox();
            this.btnSelectFile = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            this.lblSelectPlatform = new System.Windows.Forms.Label();
            this.btnSelectPlatForm = new System.Windows.Forms.Button();
            this.txtPlatform = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lblLocation
            // 
            this.lblLocation.AutoSize = true;
            this.lblLocation.Location = new System.Drawing.Point(23, 16);
            this.lblLocation.Name = "lblLocation";
            this.lblLocation.Size = new System.Drawing.Size(60, 13);
            this.lblLocation.TabIndex = 0;
            this.lblLocation.Text = "<Dynamic>";
            // 
            // txtPathName
            // 
            this.txtPathName.Location = new System.Drawing.Point(23, 34);
            this.txtPathName.Name = "txtPathName";
            this.txtPathName.Size = new System.Drawing.Size(331, 20);
            this.txtPathName.TabIndex = 1;
            // 
            // btnSelectFile
            // 
            this.btnSelectFile.Location = new System.Drawing.Point(357, 31);
            this.btnSelectFile.Name = "btnSelectFile";
            this.btnSelectFile.Size = new System.Drawing.Size(26, 23);
            this.btnSelectFile.TabIndex = 2;
            this.btnSelectFile.Text = "...";
            this.btnSelectFile.UseVisualStyleBackColor = true;
            this.btnSelectFile.Click += new System.EventHandler(this.btnSelectFile_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(118, 133);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 6;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(213, 133);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnHelp
            // 
            this.btnHelp.Location = new System.Drawing.Point(308, 133);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(75, 23);
            this.btnHelp.TabIndex = 8;
            this.btnHelp.Text = "&Help";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // lblSelectPlatform
            // 
            this.lblSelectPlatform.AutoSize = true;
            this.lblSelectPlatform.Location = new System.Drawing.Point(23, 66);
            this.lblSelectPlatform.Name = "lblSelectPlatform";
            this.lblSelectPlatform.Size = new System.Drawing.Size(48, 13);
            this.lblSelectPlatform.TabIndex = 3;
            this.lblSelectPlatform.Text = "Platform:";
            // 
            // btnSelectPlatForm
            // 
            this.btnSelectPlatForm.Location = new System.Drawing.Point(357, 81);
            this.btnSelectPlatForm.Name = "btnSelectPlatForm";
            this.btnSelectPlatForm.Size = new System.Drawing.Size(26, 23);
            this.btnSelectPlatForm.TabIndex = 5;
            this.btnSelectPlatForm.Text = "...";
            this.btnSelectPlatForm.UseVisualStyleBackColor = true;
            this.btnSelectPlatForm.Click += new System.EventHandler(this.btnSelectPlatForm_Click);
            // 
            // txtPlatform
            // 
            this.txtPlatform.Location = new System.Drawing.Point(23, 84);
            this.txtPlatform.Name = "txtPlatform";
            this.txtPlatform.ReadOnly = true;
            this.txtPlatform.Size = new System.Drawing.Size(331, 20);
            this.txtPlatform.TabIndex = 4;
            // 
            // DsSDFFileDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(411, 180);
            this.Controls.Add(this.txtPlatform);
            this.Controls.Add(this.btnSelectPlatForm);
            this.Controls.Add(this.lblSelectPlatform);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnSelectFile);
            this.Controls.Add(this.txtPathName);
            this.Controls.Add(this.lblLocation);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DsSDFFileDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();

		}
        #endregion

        /// <summary>
        /// Return a selcted platform.
        /// </summary>
        public string SelectedPlatform
        {
            get
            {
                // The text box is read-only, so its value comes only from file selection
                // ("NoBoard" or empty) or from the platform dialog.
                return this.txtPlatform.Text;
            }
        }

        /// <summary>
        /// Return a SDF file name with relative path
        /// </summary>
        public string PathName
        {
            get
            {
                // Returns the text box value as typed or as chosen in the file browser, without
                // any normalization.
                return this.txtPathName.Text;
            }
        }

        public DsSDFFileDialog(DIALOGTYPE a_dialogType, DsBusManagerDocWrapper a_refDocWrapper,
            ErrorModuleSupporter.IErrorModuleSupporter AErrorModuleSupporter)
        {
            m_enumDialogType = a_dialogType;
            m_oDocWrapper = a_refDocWrapper;
            m_ErrorModuleSupporter = AErrorModuleSupporter;

            // Every mode other than CREATE_NEW_CAN_CONFIGURATION is treated as opening a saved
            // configuration.
            if( m_enumDialogType == DIALOGTYPE.CREATE_NEW_CAN_CONFIGURATION )
            {
                m_sDialogTitle = "Create New CAN Configuration";
                m_sLocationLabel = "Location of SDF file:";
            }
            else
            {
                m_sDialogTitle = "Open CAN Configuration";
                m_sLocationLabel = "Location of CAN Configuration file:";
            }

            InitializeComponent();
            // Esc now triggers btnCancel.
            this.CancelButton = this.btnCancel;

            // Applied after InitializeComponent, which sets the label to its "<Dynamic>"
            // placeholder and would otherwise overwrite the mode text.
            this.lblLocation.Text = m_sLocationLabel;
            this.Text = m_sDialogTitle;

        }


        /// <summary>
        /// To check the number of RTI documents for given SDF file.
        /// 1 RTI document or multiple RTI documents supported in one SDF file.
        /// </summary>
        /// <returns></returns>
        bool GivenFileValid(out string[] arrConfiguredPlatforms)
        {
            string[] aryDocs;
            long key = 0L;
            bool bCreate = false;

            // The out value stays null on every early failure; callers use it only when the method
            // returns true.
            arrConfiguredPlatforms = null;

            //check the path for not empty
            if( this.txtPathName.Text.Length < 1 )
            {
                // Each failure below follows the same pattern: CreateError fills key,
                // DisplayLastError shows that error, the user's reply is ignored and false is
                // returned.
                ErrorModuleSupporter.DSERRBMW_UserEnum enumUserInput = default(ErrorModuleSupporter.DSERRBMW_UserEnum);
                m_ErrorModuleSupporter.CreateError((long)DSErrorConstants.IDS_FILEEMPTY_ERROR, null, null, 
                    ErrorModuleSupporter.DSERRBMW_DialogEnum.DSERRBMW_DIALOG_OK_CANCEL, ref key);
                m_ErrorModuleSupporter.DisplayLastError(key, true, ref enumUserInput);
                return false;
            }

            //check the existence of file
            ErrorModuleSupporter.DSERRBMW_UserEnum enumUserInput2 = default(ErrorModuleSupporter.DSERRBMW_UserEnum);
            if (System.IO.File.Exists(this.PathName) == false)
            {
                this.m_ErrorModuleSupporter.CreateError((long)DSErrorConstants.IDS_FILENOTEXIST_ERROR, this.PathName,
                    null, ErrorModuleSupporter.DSERRBMW_DialogEnum.DSERRBMW_DIALOG_OK_CANCEL, ref key);
                this.m_ErrorModuleSupporter.DisplayLastError(key, true, ref enumUserInput2);
                return false;
            }

            //check the file extension
            int i = PathName.LastIndexOf(".");

            // The extension is everything after the last dot, and a dot at index 0 gives none:
            // "C:\m\model.sdf" yields "sdf", "model." yields "", and "C:\d.v2\model" yields
            // "v2\model", which then fails the check below.
            string strExtension = "";
            if( i > 0 && i < PathName.Length )
               strExtension = PathName.Substring(i+1);
            // ToUpper makes the match case-insensitive: "Model.Sdf" passes in create mode, while
            // any other mode requires "XML".
            if( 
                ( this.m_enumDialogType == DIALOGTYPE.CREATE_NEW_CAN_CONFIGURATION && strExtension.ToUpper() != "SDF" )||
                ( this.m_enumDialogType != DIALOGTYPE.CREATE_NEW_CAN_CONFIGURATION && strExtension.ToUpper() != "XML" )
            )
            {
                ErrorModuleSupporter.DSERRBMW_UserEnum enumUserInput3 = default(ErrorModuleSupporter.DSERRBMW_UserEnum);
                string strType;
                // Names the expected file type inside the error message.
                strType = this.m_enumDialogType == DIALOGTYPE.CREATE_NEW_CAN_CONFIGURATION ? "SDF" : "CAN Configuration";
                this.m_ErrorModuleSupporter.CreateError((long)DSErrorConstants.IDS_INVALIDFILE_ERROR, this.PathName,
                    strType, ErrorModuleSupporter.DSERRBMW_DialogEnum.DSERRBMW_DIALOG_OK_CANCEL, ref key);
                this.m_ErrorModuleSupporter.DisplayLastError(key, true, ref enumUserInput3);
                return false;
            }

            if (this.m_enumDialogType == DIALOGTYPE.CREATE_NEW_CAN_CONFIGURATION)
            {
                // check for new file
                bCreate = this.m_oDocWrapper.GetRTIDocuments(PathName, out aryDocs,out arrConfiguredPlatforms);
                if( aryDocs != null && aryDocs.Length > 0 )
                {
                    m_arrRTIDocuments = aryDocs;
                }
                if( arrConfiguredPlatforms != null && arrConfiguredPlatforms.Length > 0 )
                {
                    this.m_arrConfiguredPlatforms = arrConfiguredPlatforms;
                }


            }
            else
            {
                // In open mode the chosen XML file is itself the only document that will later be
                // validated against the schema.
                DSCANMMDocumentManager docMngr = new DSCANMMDocumentManager();
                string[] sTemp;
                sTemp = new string[1];
                sTemp[0] = PathName;

                m_arrRTIDocuments = sTemp;

                // Loading the file as a CAN configuration document is what decides success in this
                // mode.
                bCreate = docMngr.CreateDocument(DSCANMMDocumentManager.EDOCUMENTTYPE.DSCANMM_CANCFG_DOC, sTemp, null);

                if (bCreate == true)
                {                    
                    // if this step is successful the model file is open 
                    // now check the list of configured platforms for this model file
                    docMngr.CANMMDocumentName = PathName;
                    arrConfiguredPlatforms = docMngr.GetConfiguredPlatforms();
                }
                else
                {
                    ErrorModuleSupporter.DSERRBMW_UserEnum enumUserInput4 = default(ErrorModuleSupporter.DSERRBMW_UserEnum);
                    // On failure bCreate stays false, so the caller gets false after this error
                    // has been shown.
                    this.m_ErrorModuleSupporter.CreateError((long)DSErrorConstants.IDS_CANDOC_ERROR, docMngr.CANMMDocumentName,
                        "", ErrorModuleSupporter.DSERRBMW_DialogEnum.DSERRBMW_DIALOG_OK_CANCEL, ref key);
                    this.m_ErrorModuleSupporter.DisplayLastError(key, true, ref enumUserInput4);

                }
                // Runs on both branches, so the manager is reset whether or not loading succeeded.
                docMngr.ResetDocument();
                docMngr = null;
            }

            return bCreate;
        }



        private void btnSelectFile_Click(object sender, System.EventArgs e)
        {
            FileDialog fileDlg = new OpenFileDialog();

            //set filter for file dialog
            //depends on type of dialog
            if (m_enumDialogType == DIALOGTYPE.CREATE_NEW_CAN_CONFIGURATION)
            {   //create new file
                // The filter is chosen by mode so the browser offers the same extension that
                // GivenFileValid later requires.
                fileDlg.Filter = @"Variable Description files (*.sdf)|*.sdf";
            }
            else
            {   //open file
                fileDlg.Filter = @"CAN Configuration files (*.xml)|*.xml";
            }


            DialogResult result = fileDlg.ShowDialog();
            if (result == DialogResult.OK)
            {
                // Written before GivenFileValid runs, since that method reads the path from this
                // text box.
                txtPathName.Text = fileDlg.FileName;

                
                string[] arrConfiguredPlatforms = null;
                if (GivenFileValid(out arrConfiguredPlatforms))
                {
                    // "NoBoard" is preset only when the wrapper returns no registered platforms
                    // and the file has exactly one configured platform; for example configured
                    // ["A"] with none registered gives "NoBoard", any other case clears the box so
                    // a platform must be chosen.
                    if (m_oDocWrapper.GetRegisteredPlatforms(arrConfiguredPlatforms, this.m_enumDialogType).Length == 0
                        && arrConfiguredPlatforms.Length == 1)
                    {
                        txtPlatform.Text = "NoBoard";
                    }
                    else
                    {
                        txtPlatform.Text = "";
                    }
                }
                else
                    txtPlatform.Text = "";
            }
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            string[] arrConfiguredPlatforms = null;
            // Checked again here because the path may have been typed rather than picked, and this
            // also refreshes m_arrRTIDocuments for validation.
            if (GivenFileValid(out arrConfiguredPlatforms) == false)
            {
                return;
            }

            //check the path for not empty
            if( txtPlatform.Text.Length < 1 )
            {
                // An empty platform box blocks OK with its own error, after the file check has
                // passed.
                ErrorModuleSupporter.DSERRBMW_UserEnum enumUserInput2 = default(ErrorModuleSupporter.DSERRBMW_UserEnum);
                long key = 0L;

                m_ErrorModuleSupporter.CreateError((long)DSErrorConstants.IDS_PLATFORMEMPTY_ERROR, null, null, 
                    ErrorModuleSupporter.DSERRBMW_DialogEnum.DSERRBMW_DIALOG_OK_CANCEL, ref key);
                m_ErrorModuleSupporter.DisplayLastError(key, true, ref enumUserInput2);
                return;
            }
            // An empty string means the schema could not be located, either because the root
            // variable is unset or because the built path does not exist.
            string strXsdFilePath = this.IsValidFileFormat();
            if (strXsdFilePath == "")
            {
                MessageBox.Show(GUIResource.STR_XSD_NotExist, "ControlDesk", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (this.IsValidXmlFormat(strXsdFilePath) == false)
            {
                // False from IsValidXmlFormat has two causes: a schema that failed to compile, or
                // errors in a document.
                if (m_bIsSchemaValidated == false)
                {
                    MessageBox.Show(GUIResource.STR_XSD_Invalid, "ControlDesk", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    // Shows the collected error report; when the log is empty, as after an
                    // exception, nothing more is shown here.
                    ShowConfigurationError();
                }
                return;
            }

            // Reached only when file, platform, schema and every document passed; this closes the
            // dialog with OK.
            this.DialogResult = DialogResult.OK;
        }


        private void btnCancel_Click(object sender, System.EventArgs e)
        {

        }

        private void btnHelp_Click(object sender, System.EventArgs e)
        {
            // Each mode has its own help topic.
            if( this.m_enumDialogType == DIALOGTYPE.CREATE_NEW_CAN_CONFIGURATION )
            {
                this.m_ErrorModuleSupporter.DisplayHelp( (object)this.Handle, (long)DsHelpIDConstants.HIDD_SELECTOPEN_CAN_CONFIGURATION_DIALOG );
            }
            else
            {
                this.m_ErrorModuleSupporter.DisplayHelp( (object)this.Handle, (long)DsHelpIDConstants.HIDD_SELECTOPEN_SAVED_CAN_CONFIGURATION_DIALOG );
            }
        }

        private void btnSelectPlatForm_Click(object sender, System.EventArgs e)
        {
            string[] arrConfiguredPlatforms=null;

            string[] arrRegisteredPlatforms=null;

            if (GivenFileValid( out arrConfiguredPlatforms ))
            {
                 // The wrapper turns the file's configured platforms into the registered list
                 // shown in the platform dialog, which adds "NoBoard" in front.
                 arrRegisteredPlatforms = this.m_oDocWrapper.GetRegisteredPlatforms( arrConfiguredPlatforms ,this.m_enumDialogType);


                DsPlatformSelectionDialog PlatFormDialog = new DsPlatformSelectionDialog( arrRegisteredPlatforms, this.m_ErrorModuleSupporter );
                DialogResult Result = PlatFormDialog.ShowDialog();

                if (DialogResult.OK == Result)
                {
                    // Read only on OK, which is the only case in which GetSelectedPlatform is
                    // meant to be called.
                    this.txtPlatform.Text = PlatFormDialog.GetSelectedPlatform();
                }
            }
        }
        public bool GetRTIDocumentFromSDF(string a_sSDFFile, ref String[] a_arrRTIDocuments)
        {
            return true;
        }

        /// <summary>
        /// Validates the User input for Xml file with schema
        /// </summary>
        /// <returns></returns>
        private string IsValidFileFormat()
        {
            string filePath = String.Empty;
            // The root folder comes from an environment variable whose name is in resources; if it
            // is unset, an empty path is returned.
            string result = System.Environment.GetEnvironmentVariable(GUIResource.STR_XSD_dSPACE_Root);
            if (result == null)
            {
                return filePath;
            }
            string xsdfilePath = GUIResource.STR_XSD_FilePathForCancfgAndXml;
            // Each backslash-separated segment of the resource path is appended unless the root
            // already contains it as a substring; root "C:\Root" with "Root\Schemas\a.xsd" gives
            // "C:\Root\Schemas\a.xsd".
            string[] Path = xsdfilePath.Split('\\');
            foreach (string p in Path)
            {
                if (result.Contains(p) == false)
                {

                    result = result + "\\" + p;
                }
            }
            // Only a path to an existing file is returned.
            if (File.Exists(result))
            {
                filePath = result;
            }
            return filePath;
        }

        private bool IsValidXmlFormat(string XsdFilePath)
        {
            System.Xml.XmlTextReader textReader = null;
            System.Xml.XmlValidatingReader xmlValidatingReader = null;
            StreamReader xsdReader = null;
            TextReader tReadReader = null;
            string filetoValidate = "";
            if (XsdFilePath != string.Empty)
            {
                // The schema must compile before any document is read against it.
                if (ValidateSchema(XsdFilePath))
                {
                    string modelFilePath = this.txtPathName.Text;
                    string extension = Path.GetExtension(modelFilePath);
                    // Starts as true; the callbacks and the catch blocks below are what can clear
                    // it.
                    this.m_bIsXmlVsSchemaValidated = true;

                    // Cleared once per run, not per document, so the report covers all documents
                    // together.
                    m_listErrorLog.Clear();
                    try
                    {
                        // With no documents gathered, nothing is read and the flag stays true.
                        if (m_arrRTIDocuments != null && m_arrRTIDocuments.Length > 0)
                        {
                            foreach (string sRTIPath in m_arrRTIDocuments)
                            {
                                xsdReader = new StreamReader(XsdFilePath);
                                // Read again for each document because ValidateSchema sets the
                                // field back to null after compiling.
                                m_scXMLSchema = XmlSchema.Read(xsdReader, new ValidationEventHandler(ValidateSchemaCallBack));
                                tReadReader = new StreamReader(sRTIPath);
                                textReader = new XmlTextReader(tReadReader);
                                 
                                // Kept so an XML parse error can name the document being read.
                                filetoValidate = sRTIPath;
                                //Create the validator
                                xmlValidatingReader = new XmlValidatingReader(textReader);


                                //Add the Schema to this validator.
                                if (m_scXMLSchema != null)
                                {
                                    xmlValidatingReader.Schemas.Add(m_scXMLSchema);
                                }

                                //Set validation property
                                xmlValidatingReader.ValidationType = ValidationType.Schema;
                                // The default resolver stays: under Mono a null resolver drops the
                                // schema added above, so nothing would be validated.

                                //Validate the element
                                xmlValidatingReader.ValidationEventHandler += new ValidationEventHandler(this.ValidateXMLCallBack);
                                //Read all the elements.
                                while (xmlValidatingReader.Read() && m_bIsXmlVsSchemaValidated)
                                {
                                }

                                // Recomputed from the whole log, so errors from an earlier
                                // document also make later documents count as failed.
                                m_bIsXmlVsSchemaValidated = m_listErrorLog.Count == 0 ? true : false;
                            }
                        }
                    }
                    catch (XmlException XmlEx)
                    {
                        // A malformed document is reported with its path and the parser message
                        // through the error module; other exceptions below are only recorded and
                        // make the result false.
                        DsUtils.SetStackTraceMessage(XmlEx.Message);
                        this.m_bIsXmlVsSchemaValidated = false;
                        long lKey = 0L;
                        ErrorModuleSupporter.DSERRBMW_UserEnum usrInput = default(ErrorModuleSupporter.DSERRBMW_UserEnum);
                        m_ErrorModuleSupporter.CreateError( (long)DSErrorConstants.IDS_CONFIGURATION_LOAD_ERROR, filetoValidate, XmlEx.Message,
                                          ErrorModuleSupporter.DSERRBMW_DialogEnum.DSERRBMW_DIALOG_OK_CANCEL, ref lKey);

                        m_ErrorModuleSupporter.DisplayLastError(lKey, true, ref usrInput);                        
                     }
                    catch (Exception ex)
                    {
                        DsUtils.SetStackTraceMessage(ex.Message);
                        this.m_bIsXmlVsSchemaValidated = false;
                    }
                    finally
                    {
                        //Check for null for all the objects created and then close them.
                        if (xmlValidatingReader != null)
                        {
                            //Close the ValidatingReader object
                            xmlValidatingReader.Close();                          
                        }
                        // Each reader is closed only if it was created, so a failure partway
                        // through set-up still closes whatever exists.
                        if (textReader != null)
                        {
                            textReader.Close();
                        }
                        if (xsdReader != null)
                        {
                            xsdReader.Close();
                        }
                        if (tReadReader != null)
                        {
                            tReadReader.Close();
                        }
                    }
                }
            }
            return this.m_bIsXmlVsSchemaValidated;
        }


        /// <summary>
        /// Validate an xsd file
        /// </summary>
        /// <param name="XsdFilePath">file to validate</param>
        /// <returns>true if validation succeeded</returns>
        private bool ValidateSchema(string XsdFilePath)
        {
            // Opened before the try block, and the finally block closes it whatever Read or
            // Compile does.
            StreamReader strReader = new StreamReader(XsdFilePath);
            // Reset for each call; ValidateSchemaCallBack clears it on any message raised while
            // reading or compiling.
            m_bIsSchemaValidated = true;

            try
            {
                m_scXMLSchema = XmlSchema.Read(strReader, new ValidationEventHandler(ValidateSchemaCallBack));
                // Compiling catches schema errors that reading alone does not report.
                m_scXMLSchema.Compile(new ValidationEventHandler(ValidateSchemaCallBack));
            }
            catch (Exception exSchemaRead)
            {
                DsUtils.SetStackTraceMessage(exSchemaRead.Message);
                this.m_bIsSchemaValidated = false;
            }
            finally
            {
                //Close the stream reader
                strReader.Close();

                // Only the pass/fail flag is kept; the compiled schema is dropped.
                m_scXMLSchema = null;
            }
            return this.m_bIsSchemaValidated;
        }

        /// <summary>
        /// CallBack Function used while validating an xsd file
        /// </summary>
        /// <param name="sender">Validating Event Object</param>
        /// <param name="e">Validating Event Info</param>
        protected void ValidateSchemaCallBack(System.Object sender, System.Xml.Schema.ValidationEventArgs e)
        {
            // Every message counts as failure, whatever its severity.
            this.m_bIsSchemaValidated = false;
        }


        /// <summary>
        /// CallBack Function used while validating an xml file
        /// </summary>
        /// <param name="sender">Validating Event Object</param>
        /// <param name="e">Validating Event Info</param>
        protected void ValidateXMLCallBack(Object sender, ValidationEventArgs e)
        {
            // Each message is stored with the line number taken from its exception.
            m_listErrorLog.Add(new ErrorLog(e.Message , e.Exception.LineNumber));
            // The flag turns false only when the count equals MinErrorCount exactly, which is what
            // ends the read loop in IsValidXmlFormat.
            this.m_bIsXmlVsSchemaValidated = m_listErrorLog.Count == MinErrorCount ? false : true;
        }

        private bool IsMandatory(System.Xml.Schema.ValidationEventArgs ex)
        {
            if(ex.Message.Contains("missing"))
                return true;
            return false;
        }

        /// <summary>
        /// Builds a header, a dashed separator and one line per logged error using each entry's
        /// ToString, then puts an introductory line in front; returns an empty string when nothing
        /// is logged.
        /// </summary>
        private string GetErrorReport()
        {
            if (m_listErrorLog == null || m_listErrorLog.Count == 0)
                return string.Empty;
            string strOutput = string.Format("{0}{1}{2}", LineNumberText, OffsetSpaces, ErrorDescText);
            strOutput += System.Environment.NewLine + "-----------------------------------------------------" + System.Environment.NewLine;
            foreach(ErrorLog log in m_listErrorLog)
            {
                strOutput += log.ToString() + System.Environment.NewLine;
            }

            strOutput = "Errors found in the given model:" + System.Environment.NewLine + System.Environment.NewLine + strOutput;
            return strOutput;
        }
        /// <summary>
        /// Nothing is shown when no error was logged, so a failure that came only from an exception
        /// shows no report here.
        /// </summary>
        private void ShowConfigurationError()
        {
            if (m_listErrorLog == null || m_listErrorLog.Count == 0)
                return;
            MessageBox.Show(GetErrorReport(), "ControlDesk", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
