/*
 * Lets the user pick items by moving or copying entries from a left list box to a right one, with
 * four buttons and drag and drop doing the transfer. Each visible row is mirrored by a cItem in
 * one of two parallel lists, whose LeftIndex and RightIndex are kept equal to the row positions so
 * that handlers can match a selected row back to its entry. DeleteOriginal chooses the mode: move
 * mode takes rows out of the left list and puts them back on removal, while copy mode leaves the
 * left list alone. Every button, drop and public fill or clear method updates the model, the rows
 * and the enabled state of the four buttons together. Callers read the result through
 * RightSelectedItems, and most of the rest is designer-browsable properties that forward to the
 * child controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BusManagerWrapper.UserControls
{
    public partial class ListBoxControl : UserControl
    {
        #region Data Members :
        /// <summary>
        /// Chooses between move and copy for every transfer. When true, rows leave the source list
        /// and return to it on removal. When false, the left list keeps its rows and the same cItem
        /// instance is referenced from both lists. It is false until DeleteOriginal is set.
        /// </summary>
        private bool m_bDeleteOriginal;
        /// <summary>
        /// Model for the left rows, kept in step with LeftListBox.Items: each handler that adds or
        /// removes an entry here does the same to the visible list. The LeftIndex of each entry is
        /// expected to equal its row position, because the transfer handlers find entries by
        /// comparing LeftIndex with selected row indices.
        /// </summary>
        private List<cItem> m_lstLeftListBoxItems;
        /// <summary>
        /// Model for the right rows, exposed through RightSelectedItems. Each entry's RightIndex is
        /// kept equal to its row in RightListBox, so the remove handler can match a selected row to
        /// its entry by display name together with RightIndex.
        /// </summary>
        private List<cItem> m_lstRightListBoxItems;
        private ListBox.SelectedObjectCollection m_DisplayNames;
        private ListBox.SelectedIndexCollection m_iIndices; 
        #endregion

        #region Constructor:
        /// <summary>
        /// The lists are built right after InitializeComponent and before any event, so Add and the
        /// clear methods work as soon as the control is constructed, even before it loads.
        /// </summary>
        public ListBoxControl()
        {
            InitializeComponent();
            m_lstLeftListBoxItems = new List<cItem>();
            m_lstRightListBoxItems = new List<cItem>();
        }
        #endregion


        #region PublicMethods:
        #region Properties :Structure

        /// <summary>
        /// The flag is read on every click and drop, so changing it while both lists hold items
        /// affects later transfers only; entries already moved or copied stay where they are.
        /// </summary>
        public bool DeleteOriginal
        {
            set{m_bDeleteOriginal = value;}
            get { return( m_bDeleteOriginal);}
        }

        /// <summary>
        /// Returns the live list rather than a copy. A caller sees later transfers without reading
        /// the property again, but any change the caller makes skips the row synchronisation the
        /// handlers keep.
        /// </summary>
        public List<cItem> RightSelectedItems

        {
            get { return (m_lstRightListBoxItems  ); }
        }

        /// <summary>
        /// Clears only the left side: its entries, its rows and the two add buttons. When the left
        /// model is already empty nothing happens at all, not even the button reset.
        /// </summary>
        public void LeftSideItemClear()
        {

            if (m_lstLeftListBoxItems.Count > 0)
            {
                m_lstLeftListBoxItems.Clear();
                LeftListBox.Items.Clear();
                btnAdd.Enabled = false;
                btnAddAll.Enabled = false;
                // The remove buttons are switched off only when the right list is empty too, so
                // removal stays available for entries still shown on the right.
                if( m_lstRightListBoxItems.Count<=0)
                {
                   btnRemove.Enabled = false;  //false
                    btnRemoveAll.Enabled = false; //false
                }

            }
        }
        /// <summary>
        /// Clears the right side and its remove buttons, then sets the add buttons from the left
        /// model. With three entries left, both add buttons end up enabled; with none, both end up
        /// disabled. An empty right model makes the call do nothing.
        /// </summary>
        public void RightSideItemClear()
        {
            if (m_lstRightListBoxItems.Count > 0)
            {
                m_lstRightListBoxItems.Clear();
             
                RightListBox.Items.Clear();
                btnRemove.Enabled = false;  //false
                btnRemoveAll.Enabled = false; //false
                if (m_lstLeftListBoxItems.Count <= 0)
                {
                    btnAdd.Enabled = false;
                    btnAddAll.Enabled = false;
                }
                else
                {
                   
                         btnAdd.Enabled = true;
                        btnAddAll.Enabled = true;

                    
                }

            }
        }

        /// <summary>
        /// Places an item directly on the right without going through the left list. Duplicates are
        /// found by display name alone, so a second item with the same text is ignored even if its
        /// tag differs. The item's LeftIndex is not touched; calling AssignLeftIndex first links it
        /// to the left row with that name, which the copy-mode checks (name plus LeftIndex) then
        /// recognise.
        /// </summary>
        public void AddToRightListBox(cItem item)
        {
            
            
            
            bool blnAdd = false;
            foreach (cItem i in m_lstRightListBoxItems)
            {
                if (i.DisplayName == item.DisplayName)
                {
                    blnAdd = true;
                    break;
                }
            }
            if (!blnAdd)
            {
                // RightIndex takes the row number the name is about to occupy. With two rows shown
                // it becomes 2, and Items.Add on the next line puts the new row at index 2.
                item.RightIndex = RightListBox.Items.Count ;
                m_lstRightListBoxItems.Add(item);
                RightListBox.Items.Add(item.DisplayName);
                // The new last row is highlighted; passing true makes SetSelectedItem select that
                // index directly, with no removal rules applied.
                SetSelectedItem(RightListBox.Items.Count - 1, true);

            }

        }
        #endregion


        /// <summary>
        /// Links a free-standing item to the left list by copying the LeftIndex of the first left
        /// entry whose display name matches. It returns true when a match was found. It returns
        /// false for a null item or when no left entry has that name, and the item's LeftIndex is
        /// then left as it was.
        /// </summary>
        public bool AssignLeftIndex(cItem item)
        {
            bool blnDisplayed = false;
            if (item != null)
            {

                    
                foreach (cItem i in m_lstLeftListBoxItems)
                {
                    
                    
                        if (i.DisplayName == item.DisplayName )
                        {
                            item.LeftIndex =i.LeftIndex;
                            blnDisplayed = true;
                            break;
                        }
                    }
                }
            
          
            return blnDisplayed;
        }

         /// <summary>
         /// Moves the right list's highlight after an add, or just before a removal. For a removal,
         /// the row count it reads still includes the row about to go, and the index passed is that
         /// row's position; callers rely on calling it before RemoveAt.
         /// </summary>
         void SetSelectedItem(int lastSelectedIndx,bool IsItemToAdd)
        {

    

            /* if the first Item is removed at index = 0;and the number of items in the right list > 1 then set Selected index to lastSelectedIndex=+1; 
             * if the first item is remoived at index =0; and number of items in the right list== 1; then set Selected Index to -1. 
             * if the last item is selected to be removed then set Selected Index = lastindx -1;
             * if the selected item is in the middel of indices then set Selected index= lastindx -1;
             * IF Item is added make the just added item highlighted by setting Selected index = lastindex=added Item index
             */
            if (RightListBox.SelectedIndex >= 0)
            {
               // Setting -1 clears any selection, so only the row chosen below ends up
               // highlighted.
               RightListBox.SelectedIndex = -1; 
            }
            // An index that matches none of the removal branches below, such as one past the last
            // row, leaves the selection cleared.
            if (!IsItemToAdd)
            {
                // With three rows and row 0 about to go, row 1 is highlighted.
                if ((lastSelectedIndx == 0) && (RightListBox.Items.Count > 1))
                {
                    RightListBox.SelectedIndex = lastSelectedIndx + 1;
                }
                else if ((lastSelectedIndx == 0) && (RightListBox.Items.Count == 1))
                {
                    RightListBox.SelectedIndex = -1;
                }
                else if ((lastSelectedIndx == RightListBox.Items.Count - 1) && (lastSelectedIndx == 0))
                {
                    RightListBox.SelectedIndex = -1;

                }
                else if ((lastSelectedIndx == RightListBox.Items.Count - 1) && (lastSelectedIndx > 0))
                {
                    // Removing the last of four rows (index 3) highlights row 2.
                    RightListBox.SelectedIndex = lastSelectedIndx - 1;
                }

                else if ((lastSelectedIndx > 0) && (lastSelectedIndx < (RightListBox.Items.Count - 1)))
                {
                    // A middle row passes the highlight to the row above: removing index 1 of four
                    // highlights index 0.
                    RightListBox.SelectedIndex = lastSelectedIndx - 1;
                }
            }
            else
            
                    RightListBox.SelectedIndex = lastSelectedIndx;
        }



        #endregion

        #region Enhancement_Options___Properties:

        #region User_Control_Component_Container__properties : Structure:

        /// <summary>
        /// These attributes put each property in a named group of the designer's Properties window
        /// and make the grid redraw after a change. Each getter and setter here and below only
        /// forwards to the control itself or to one child, with no checks of its own.
        /// </summary>
        [Category("User Control Container ")]
        [Description("User Control Container")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]
         public System.Drawing.Size ListBoxSize
        {
            set
            {
                // Resizes only the container. The lists, labels and buttons keep the fixed
                // positions and sizes set in InitializeComponent, with no Anchor or Dock set, so a
                // larger size leaves empty space instead of stretching the lists.
                this.Size = value;
            }

            get
            {
                return this.Size;

            }
        }

        [Category("User Control Container ")]
        [Description("User Control Container")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public string ListBoxName
        {
            set
            {
                // Renames the control itself; the child fields and the handlers are unaffected.
                this.Name = value;
            }

            get
            {
                return this.Name;

            }

        }
        [Category("User Control Container ")]
        [Description("User Control Container")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public Color ListBoxBackColor
        {
            set
            {
                // Children that have no colour of their own, such as the labels, take this colour,
                // because BackColor is an ambient property in Windows Forms.
                this.BackColor = value;
            }

            get
            {
                return this.BackColor;

            }
        }

        [Category("User Control Container ")]
        [Description("User Control Container")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public Color ListBoxForeColor
        {
            set
            {
                // ForeColor is ambient as well, so it reaches children whose own ForeColor is not
                // set.
                this.ForeColor = value;
            }

            get
            {
                return this.ForeColor;

            }
        }

        [Category("User Control Container ")]
        [Description("User Control Container")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public System.Windows.Forms.BorderStyle ListBoxBorderStyle
        {
            set
            {
                // A border around the whole control, independent of the BorderStyle of the two
                // list boxes.
                this.BorderStyle = value;
            }

            get
            {
                return this.BorderStyle;
            }
        }
        #endregion

        #region  LEFT-SIDE-LISt_BOX_Component_properties:
        /// <summary>
        /// Properties that change only LeftListBox's appearance or binding. None of them touch the
        /// cItem model that the transfer handlers use.
        /// </summary>
        [Category("LeftSideListBox")]
        [Description(" Left Side List Box Size")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public System.Drawing.Size LeftListBoxSize
        {
            set
            {
                // Setting the size can make the list overlap the buttons, whose positions stay
                // fixed.
                LeftListBox.Size = value;
            }

            get
            {
                return LeftListBox.Size;

            }
        }

        [Category("LeftSideListBox")]
        [Description(" Left Side List Box Name")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public string LeftListBoxName
        {
               set
            {
                // Only the child's Name changes; the LeftListBox field and every handler keep
                // referring to the same object.
                LeftListBox.Name =value;
            }

            get
            {
                return LeftListBox.Name;

            }
          
        }

        [Category("LeftSideListBox")]
        [Description(" Left Side List Box Item Height")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public int LeftListBoxIteamHight
        {
            set
            {
                LeftListBox.ItemHeight = value;
            }

            get
            {
                return LeftListBox.ItemHeight;

            }
            
        }

        [Category("LeftSideListBox")]
        [Description(" Left Side List Box BackColor")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public Color LeftListBoxBackColor
        {
            set
            {
                LeftListBox.BackColor = value;
            }

            get
            {
                return LeftListBox.BackColor;

            }
            
        }

        [Category("LeftSideListBox")]
        [Description(" Left Side List Box ForeColor")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public Color LeftListBoxForeColor
        {
            set
            {
                LeftListBox.ForeColor = value;
            }

            get
            {
                return LeftListBox.ForeColor;

            }
            
        }

        [Category("LeftSideListBox")]
        [Description(" Left Side List Box Border Style")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public System.Windows.Forms.BorderStyle LeftListBoxBorderStyle
        {
            set
            {
                LeftListBox.BorderStyle = value;
            }

            get
            {
                return LeftListBox.BorderStyle;

            }
            
        }

        [Category("LeftSideListBox")]
        [Description(" Left Side List Box Data Source")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public object LeftListBoxDataSource
        {
            set
            {
                // Binding a source fills the visible rows without creating cItem entries, so
                // handlers that look entries up by LeftIndex find nothing for those rows. Windows
                // Forms also refuses Items.Add while a DataSource is set, so Add, and the handlers
                // that return rows to the left, cannot be used on a bound list.
                LeftListBox.DataSource = value;
            }

            get
            {
                return LeftListBox.DataSource;

            }
            
        }

        [Category("LeftSideListBox")]
        [Description(" Left Side List Box DisplayMember")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public string LeftListBoxDisplayMember
        {
            set
            {
                LeftListBox.DisplayMember = value;
            }

            get
            {
                return LeftListBox.DisplayMember;

            }
           
        }

        [Category("LeftSideListBox")]
        [Description(" Left Side List Box Value Member")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public string LeftListBoxValueMember
        {
            set
            {
                LeftListBox.ValueMember = value;
            }

            get
            {
                return LeftListBox.ValueMember;

            }
           
        }

        [Category("LeftSideListBox")]
        [Description(" Left Side List Box Tag")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public object LeftListBoxTag
        {
            set
            {
                // Free storage on the child list box. It is unrelated to the per-item tag objects
                // passed to Add and kept in each cItem.
                LeftListBox.Tag = value;
            }

            get
            {
                return LeftListBox.Tag;

            }
            
        }

        [Category("LeftSideListBox")]
        [Description(" Left Side List Box Enabled")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public bool LeftListBoxEnabled
        {
            set
            {
                // Disabling the list blocks mouse selection and the drag started from it, but the
                // add buttons keep their own state and still act on whatever selection the list
                // holds.
                LeftListBox.Enabled = value;
            }

            get
            {
                return LeftListBox.Enabled;

            }
            
        }

        [Category("LeftSideListBox")]
        [Description(" Left Side List Box Tag")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public SelectionMode LeftListBoxSelectionMode
        {
            set
            {
                // The add handler loops over SelectedItems and SelectedIndices, so a
                // single-selection mode works as well as the multi-select mode set by the
                // designer.
                LeftListBox.SelectionMode = value;
            }

            get
            {
                return LeftListBox.SelectionMode;

            }
            
        }
        [Category("LeftSideListBox")]
        [Description(" Left Side List Box Visible")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public bool LeftListBoxVisible
        {
            set
            {
                // Hiding the list leaves the add buttons usable, and they still act on its
                // selection.
                LeftListBox.Visible = value;
            }

            get
            {
                return LeftListBox.Visible;

            }
            
        }
        #endregion

        #region  Rigt-Side-List_Box_Component_Properties:
        /// <summary>
        /// The same forwarding for RightListBox. Every transfer to the right calls
        /// RightListBox.Items.Add, and the remove handler reads row text and selection from this
        /// list.
        /// </summary>
        [Category("RightSideListBox")]
        [Description(" Right Side List Box Size")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public Size RightListBoxSize
        {
            set
            {
                // The remove buttons keep their position, so a wider list can cover them.
                RightListBox.Size = value;
            }

            get
            {
                return RightListBox.Size;

            }
            
        }

        [Category("RightSideListBox")]
        [Description(" Right Side List Box Name")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public string RightListBoxName
        {
            set
            {
                // Only the child's Name changes; the RightListBox field used by all handlers is
                // the same object.
                RightListBox.Name = value;
            }

            get
            {
                return RightListBox.Name;

            }
            
        }

        [Category("RightSideListBox")]
        [Description(" Right Side List Box Item Height")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public int RightListBoxIteamHight
        {
             set
            {
                RightListBox.ItemHeight = value;
            }

            get
            {
                return RightListBox.ItemHeight;

            }

            
        }

        [Category("RightSideListBox")]
        [Description(" Right Side List Box BackColor")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public Color RightListBoxBackColor
        {
            set
            {
                RightListBox.BackColor = value;
            }

            get
            {
                return RightListBox.BackColor;

            }
            
        }

        [Category("RightSideListBox")]
        [Description(" Right Side List Box ForeColor")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public Color RightListBoxForeColor
        {
            set
            {
                RightListBox.ForeColor = value;
            }

            get
            {
                return RightListBox.ForeColor;

            }
            
        }

        [Category("RightSideListBox")]
        [Description(" Right Side List Box Border Style")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public System.Windows.Forms.BorderStyle RightListBoxBorderStyle
        {
            set
            {
                RightListBox.BorderStyle = value;
            }

            get
            {
                return RightListBox.BorderStyle;

            }

            
        }

        [Category("RightSideListBox")]
        [Description(" Right Side List Box Data Source")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public object RightListBoxDataSource
        {
            set
            {
                // Every transfer to the right calls RightListBox.Items.Add, which Windows Forms
                // refuses while a DataSource is set, so a bound right list cannot receive items.
                RightListBox.DataSource = value;
            }

            get
            {
                return RightListBox.DataSource;

            }
            
        }

        [Category("RightSideListBox")]
        [Description(" Right Side List Box DisplayMember")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public string RightListBoxDisplayMember
        {
            set
            {
                RightListBox.DisplayMember = value;
            }

            get
            {
                return RightListBox.DisplayMember;

            }
            
        }

        [Category("RightSideListBox")]
        [Description(" Right Side List Box Value Member")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public string RightListBoxValueMember
        {
            set
            {
                RightListBox.ValueMember = value;
            }

            get
            {
                return RightListBox.ValueMember;

            }
            
        }

        [Category("RightSideListBox")]
        [Description(" Right Side List Box Tag")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public object RightListBoxTag
        {
            set
            {
                RightListBox.Tag = value;
            }

            get
            {
                return RightListBox.Tag;

            }

            
        }

        [Category("RightSideListBox")]
        [Description(" Right Side List Box Enabled")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public bool RightListBoxEnabled
        {
            set
            {
                // Disabling the list does not disable the remove buttons; RefreshListControl and
                // the handlers set those from the row counts alone.
                RightListBox.Enabled = value;
            }

            get
            {
                return RightListBox.Enabled;

            }
            
        }

        [Category("RightSideListBox")]
        [Description(" Right Side List Box Tag")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public SelectionMode RightListBoxSelectionMode
        {
            set
            {
                // The remove handler copies SelectedIndices and handles any number of selected
                // rows, so single and multiple selection both work with it.
                RightListBox.SelectionMode = value;
            }

            get
            {
                return RightListBox.SelectionMode;

            }
            
        }

        [Category("RightSideListBox")]
        [Description(" Right Side List Box Visible")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public bool RightListBoxVisible
        {
            set
            {
                // A hidden right list still receives items from the add buttons, and
                // RightSelectedItems still reports them.
                RightListBox.Visible = value;
            }

            get
            {
                return RightListBox.Visible;

            }
            
        }
        #endregion

        #region LEFT-Side-Label_Component_Properties

        /// <summary>
        /// Properties for the caption above the left list. The label holds no data, and no handler
        /// reads it.
        /// </summary>
        [Category("LeftSideLabel ")]
        [Description("Left Side Label Size")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public System.Drawing.Size LeftLabelSize
        {
            set
            {
                // The designer sets AutoSize to true, and while that stays on the label sizes
                // itself to its text, replacing a size set here.
                LeftLabel.Size = value;
            }

            get
            {
                return LeftLabel.Size;

            }
            
        }

        [Category("LeftSideLabel ")]
        [Description("Left Side Label Size")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public string LeftLabelName
        {
            set
            {
                LeftLabel.Name = value;
            }

            get
            {
                return LeftLabel.Name;

            }
            
        }

        [Category("LeftSideLabel ")]
        [Description("Left Side Label Size")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public string LeftLabelText
        {
            set
            {
                // The designer's placeholder text stays until this is set. With AutoSize on, the
                // label grows or shrinks to fit the new caption.
                LeftLabel.Text = value;
            }

            get
            {
                return LeftLabel.Text;

            }
            
        }

        [Category("LeftSideLabel ")]
        [Description("Left Side Label Size")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public Color LeftLabelBackColor
        {
            set
            {
                LeftLabel.BackColor = value;
            }

            get
            {
                return LeftLabel.BackColor;

            }
           
        }

        [Category("LeftSideLabel ")]
        [Description("Left Side Label Size")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public Color LeftLabelForeColor
        {
            set
            {
                LeftLabel.ForeColor = value;
            }

            get
            {
                return LeftLabel.ForeColor;

            }
           
        }

        [Category("LeftSideLabel ")]
        [Description("Left Side Label Size")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public  System.Drawing.Font LeftLabelFont
        {
            set
            {
                // With AutoSize on, a new font also makes the label recompute its size.
                LeftLabel.Font = value;
            }

            get
            {
                return LeftLabel.Font;

            }
            
        }

        [Category("LeftSideLabel ")]
        [Description("Left Side Label Size")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public System.Windows.Forms.BorderStyle LeftLabelBorderStyle
        {
            set
            {
                LeftLabel.BorderStyle = value;
            }

            get
            {
                return LeftLabel.BorderStyle;

            }
                     
        }

        [Category("LeftSideLabel ")]
        [Description("Left Side Label Size")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public bool LeftLabelVisible
        {
            set
            {
                LeftLabel.Visible = value;
            }

            get
            {
                return LeftLabel.Visible;

            }
            
        }

        [Category("LeftSideLabel ")]
        [Description("Left Side Label Size")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public bool LeftLabelEnabled
        {
            set
            {
                LeftLabel.Enabled = value;
            }

            get
            {
                return LeftLabel.Enabled;

            }
           
        }
             
        #endregion

        #region Right_Side_Label_Component_Properties:

        /// <summary>
        /// Properties for the caption above the right list, forwarded like the left ones. No
        /// handler reads it.
        /// </summary>
        [Category("RightSideLabel ")]
        [Description("Right Side Label Size")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public System.Drawing.Size RightLabelSize
        {
            set
            {
                // As on the left, AutoSize set by the designer overrides a size given here.
                RightLabel.Size = value;
            }

            get
            {
                return RightLabel.Size;

            }
            
        }

        [Category("RightSideLabel ")]
        [Description("Right Side Label Name")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public string RightLabelName
        {
            set
            {
                RightLabel.Name = value;
            }

            get
            {
                return RightLabel.Name;

            }
            
        }

        [Category("RightSideLabel ")]
        [Description("Right Side Label Size")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public string RightLabelText
        {
            set
            {
                // The designer's placeholder text stays until this is set; the label resizes to
                // the caption.
                RightLabel.Text = value;
            }

            get
            {
                return RightLabel.Text;

            }
            
        }

        [Category("RightSideLabel ")]
        [Description("Right Side Label Size")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public Color RightLabelBackColor
        {
            set
            {
                RightLabel.BackColor = value;
            }

            get
            {
                return RightLabel.BackColor;

            }
            
        }

        [Category("RightSideLabel ")]
        [Description("Right Side Label Size")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public Color RightLabelForeColor
        {
            set
            {
                RightLabel.ForeColor = value;
            }

            get
            {
                return RightLabel.ForeColor;

            }
            
        }

        [Category("RightSideLabel ")]
        [Description("Right Side Label Size")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public System.Drawing.Font RightLabelFont
        {
            set
            {
                // A new font makes the auto-sized label recompute its size.
                RightLabel.Font = value;
            }

            get
            {
                return RightLabel.Font;

            }
           
        }

        [Category("RightSideLabel ")]
        [Description("Right Side Label Size")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public System.Windows.Forms.BorderStyle RightLabelBorderStyle
        {
            set
            {
                RightLabel.BorderStyle = value;
            }

            get
            {
                return RightLabel.BorderStyle;

            }
          
        }

        [Category("RightSideLabel ")]
        [Description("Right Side Label Size")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public bool RightLabelVisible
        {
            set
            {
                RightLabel.Visible = value;
            }

            get
            {
                return RightLabel.Visible;

            }
           
        }

        [Category("RightSideLabel ")]
        [Description("Right Side Label Size")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public bool RightLabelEnabled
        {
            set
            {
                RightLabel.Enabled = value;
            }

            get
            {
                return RightLabel.Enabled;

            }
            
        }
        #endregion


        #region Add_Button__Properties :

        /// <summary>
        /// Properties of the add button. A Text set here before the control loads is replaced,
        /// because SetAccelKeys writes fixed texts to all four buttons during Load.
        /// </summary>
        [Category("Add Button  ")]
        [Description("Add Button Name")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public string AddButtonName
        {
            set
            {
                btnAdd.Name = value;
            }

            get
            {
                return btnAdd.Name;

            }
            
        }
        
        [Category("Add Button  ")]
        [Description("Add Button Text")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public string AddButtonText
        {
            set
            {
                // Load overwrites this with the accelerator text, so a caption only lasts if it is
                // set after Load.
                btnAdd.Text = value;
            }

            get
            {
                return btnAdd.Text;

            }
           
        }

        [Category("Add Button  ")]
        [Description("Add Button Size")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public System.Drawing.Size AddButtonSize
        {
            set
            {
                btnAdd.Size = value;
            }

            get
            {
                return btnAdd.Size;

            }
            
        }

        [Category("Add Button  ")]
        [Description("Add Button Visible ")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public bool AddButtonVisible
        {
            set
            {
                btnAdd.Visible = value;
            }

            get
            {
                return btnAdd.Visible;

            }
            
        }

        [Category("Add Button  ")]
        [Description("Add Button Enabled ")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public bool AddButtonEnabled
        {
            set
            {
                // Every transfer, clear, Add call and RefreshListControl recomputes this from the
                // list contents, so a value set here lasts only until the next such call.
                btnAdd.Enabled = value;
            }

            get
            {
                return btnAdd.Enabled;

            }
            
        }

        #endregion

        #region Remove_Button_Properties:


        /// <summary>
        /// Properties of the remove button, forwarded the same way as the add button's.
        /// </summary>
        [Category("Remove Button  ")]
        [Description("Remove Button Name")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public string RemoveButtonName
        {
            set
            {
                btnRemove.Name = value;
            }

            get
            {
                return btnRemove.Name;

            }
            
        }

        [Category("Remove Button  ")]
        [Description("Remove Button Text")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public string RemoveButtonText
        {
            set
            {
                // Replaced by SetAccelKeys during Load, like the other button texts.
                btnRemove.Text = value;
            }

            get
            {
                return btnRemove.Text;

            }
            
        }

        [Category("Add Button  ")]
        [Description("Add Button Size")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public System.Drawing.Size RemoveButtonSize
        {
            set
            {
                btnRemove.Size = value;
            }

            get
            {
                return btnRemove.Size;

            }
            
        }

        [Category("Remove Button  ")]
        [Description("Remove Button Visible ")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public bool RemoveButtonVisible
        {
            set
            {
                btnRemove.Visible = value;
            }

            get
            {
                return btnRemove.Visible;

            }
            
        }

        [Category("Remove Button  ")]
        [Description("Remove Button Enabled ")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public bool RemoveButtonEnabled
        {
            set
            {
                // Load switches the remove button off, so true set before Load does not survive
                // it.
                btnRemove.Enabled = value;
            }

            get
            {
                return btnRemove.Enabled;

            }
            
        }
        #endregion

        #region AddAll_Button_Properties:

        /// <summary>
        /// Properties of the add-all button, forwarded the same way.
        /// </summary>
        [Category("AddAll Button  ")]
        [Description("AddAll Button Name")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public string AddAllButtonName
        {
            set
            {
                btnAddAll.Name = value;
            }

            get
            {
                return btnAddAll.Name;

            }
            
        }

        [Category("AddAll Button  ")]
        [Description("AddAll Button Text")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public string AddAllButtonText
        {
            set
            {
                // Replaced during Load by the accelerator text.
                btnAddAll.Text = value;
            }

            get
            {
                return btnAddAll.Text;

            }
            
        }
        [Category("AddAll Button  ")]
        [Description("AddAll Button Size")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public System.Drawing.Size AddAllButtonSize
        {
            set
            {
                btnAddAll.Size = value;
            }

            get
            {
                return btnAddAll.Size;

            }
            
        }

        [Category("AddAll Button  ")]
        [Description("AddAll Button Visible ")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public bool AddAllButtonVisible
        {
            set
            {
                btnAddAll.Visible = value;
            }

            get
            {
                return btnAddAll.Visible;

            }
            
        }

        [Category("AddAll Button  ")]
        [Description("AddAll Button Enabled ")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public bool AddAllButtonEnabled
        {
            set
            {
                // Recomputed by the transfer handlers, the clear methods and RefreshListControl,
                // like the add button's state.
                btnAddAll.Enabled = value;
            }

            get
            {
                return btnAddAll.Enabled;

            }
            
        }

        #endregion

        #region RemoveAll_Button_Properties :

        /// <summary>
        /// Properties of the remove-all button, forwarded the same way.
        /// </summary>
        [Category("RemoveAll Button  ")]
        [Description("RemoveAll Button Name")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public string RemoveAllButtonName
        {
            set
            {
                btnRemoveAll.Name = value;
            }

            get
            {
                return btnRemoveAll.Name;

            }
            
        }

        [Category("RemoveAll Button  ")]
        [Description("RemoveAll Button Text")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public string RemoveAllButtonText
        {
            set
            {
                // Replaced during Load by the accelerator text.
                btnRemoveAll.Text = value;
            }

            get
            {
                return btnRemoveAll.Text;

            }
            
        }

        [Category("AddAll Button  ")]
        [Description("AddAll Button Size")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]

        public System.Drawing.Size RemoveAllButtonSize
        {
            set
            {
                btnRemoveAll.Size = value;
            }

            get
            {
                return btnRemoveAll.Size;

            }
            
        }


        [Category("RemoveAll Button  ")]
        [Description("RemoveAll Button Visible ")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public bool RemoveAllButtonVisible
        {
            set
            {
                btnRemoveAll.Visible = value;
            }

            get
            {
                return btnRemoveAll.Visible;

            }
            
        }

        [Category("RemoveAll Button  ")]
        [Description("RemoveAll Button Enabled ")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public bool RemoveAllButtonEnabled
        {
            set
            {
                // Load switches this button off, and the handlers set it again from the right
                // list's contents.
                btnRemoveAll.Enabled = value;
            }

            get
            {
                return btnRemoveAll.Enabled;

            }
         
        }
 
        #endregion
        #endregion

        #region void_Event_Handlers:


        /// <summary>
        /// Add an item to the list box.
        /// </summary>
        /// <param name="a_DisplayName">the displayed text of the item added.</param>
        /// <param name="a_tagObject"> to store in the added item.</param>
        public void Add(string a_DisplayName, object a_tagObject)
        {
            // The index argument is the row the name is about to occupy: with five rows listed it
            // is 5, matching the row Items.Add creates next. The -1 is the value the handlers give
            // RightIndex for entries not on the right.
            cItem item = new cItem(a_DisplayName, m_lstLeftListBoxItems.Count, -1, a_tagObject);
            m_lstLeftListBoxItems.Add(item);
            LeftListBox.Items.Add(a_DisplayName);
            // Row 0 is selected after every add, so the add button has something to act on. With
            // one row this is the new row; otherwise it is the first one.
            LeftListBox.SelectedIndex = 0;
            btnAdd.Enabled = true;
            btnAddAll.Enabled = true;
            // The remove buttons are switched off even when the right list already holds entries;
            // RefreshListControl recomputes them from the actual contents.
            btnRemove.Enabled = false;
            btnRemoveAll.Enabled = false;
        }
        /// <summary>
        /// Add an item to the list box.
        /// </summary>
        /// <param name="a_tagObject">the tag object to add to the control.</param>
        public void Add(object a_tagObject)
        {
            // The row text is the tag's ToString result, so a null tag throws before anything
            // changes. Unlike the other overload, no row is preselected and all four buttons are
            // enabled.
            string toAdd = a_tagObject.ToString();
            cItem item = new cItem(toAdd, m_lstLeftListBoxItems.Count, -1, a_tagObject);
            m_lstLeftListBoxItems.Add(item);
            
            LeftListBox.Items.Add(toAdd);
            btnAdd.Enabled = true;
            btnAddAll.Enabled = true;
            btnRemove.Enabled = true;
            btnRemoveAll.Enabled = true;
        }
       

  
        private void btnAdd_Click(object sender, EventArgs e)
        {

            // With nothing selected the click does nothing, and the buttons keep their state.
            if (LeftListBox.SelectedItem == null) return;

            // These are live views of the left selection. In move mode they shrink as rows are
            // removed, so the number of passes is fixed up front in selectedCount instead of being
            // read from the shrinking collection.
            ListBox.SelectedObjectCollection DisplayNames = LeftListBox.SelectedItems;
            ListBox.SelectedIndexCollection iIndices = LeftListBox.SelectedIndices;
            int selectedCount = LeftListBox.SelectedItems.Count;
            for (int j = 0; j < selectedCount; j++)
            {
                bool blnDisplayed = false;
                // In move mode each pass removes the first selected row, so the next one moves
                // into slot zero.
                int slot = m_bDeleteOriginal ? 0 : j;
                string txt = DisplayNames[slot].ToString();
                int itemIndex = iIndices[slot];
                // Copy mode never shows the same left row twice on the right. The check pairs the
                // display name with LeftIndex, so two left rows with equal text can both be
                // copied.
                if (!m_bDeleteOriginal)
                {
                    foreach (cItem i in m_lstRightListBoxItems)
                    {
                        if (i.DisplayName == txt && i.LeftIndex == itemIndex)
                        {
                            blnDisplayed = true;
                        }
                    }
                    if (!blnDisplayed)
                    {
                        // The entry is found by LeftIndex, which relies on LeftIndex matching the
                        // row position. The found instance itself is added, so one object now sits
                        // in both lists, with RightIndex set to its new right row.
                        foreach (cItem i in m_lstLeftListBoxItems)
                        {
                            if (i.LeftIndex == itemIndex)
                            {
                                cItem item = i;
                                item.RightIndex = RightListBox.Items.Count;
                                m_lstRightListBoxItems.Add(item);
                                RightListBox.Items.Add(item.DisplayName);
                             
                                                           
                               
                                
                                // Only the last pass highlights. Copying left rows 1 and 3 into an
                                // empty right list highlights right row 1, the copy of left row 3.
                                // If that last row was already on the right, no highlight is set.
                                if (j == LeftListBox.SelectedItems.Count - 1)
                                    SetSelectedItem(RightListBox.Items.Count - 1, true);
                                 break;
                                
                            }
                        }
                      
                    }
                 

                }
                else
                {
                    // Move mode: the entry is added to the right, then taken out of the left model
                    // and its row. RemoveAt uses the entry's LeftIndex, which equals itemIndex
                    // while the invariant holds.
                    foreach (cItem i in m_lstLeftListBoxItems)
                    {
                        if (i.LeftIndex == itemIndex)
                        {
                                cItem item =i;
                            item.RightIndex = RightListBox.Items.Count;
                            m_lstRightListBoxItems.Add(item);
                            RightListBox.Items.Add(item.DisplayName);
                            m_lstLeftListBoxItems.Remove(i);
                            LeftListBox.Items.RemoveAt(i.LeftIndex);

                            break;
                           
                        }
                       

            
                }
                    // Rows below the removed one move up one place, so their LeftIndex drops by
                    // one to keep matching. With A, B, C, D at 0 to 3, moving B leaves C at 1 and
                    // D at 2, and the next pass finds D through the selected index 2.
                    for (int i = 0; i < m_lstLeftListBoxItems.Count; i++)
                    {
                        if (m_lstLeftListBoxItems[i].LeftIndex > itemIndex)
                        {
                            m_lstLeftListBoxItems[i].LeftIndex = m_lstLeftListBoxItems[i].LeftIndex - 1;
                        }

                    }
                    // Entries already moved keep the LeftIndex they had on the left and are
                    // shifted the same way. B above keeps 1 when index 2 is removed later, but it
                    // would drop to 0 if a later move removed row 0.
                    for (int i = 0; i < m_lstRightListBoxItems.Count; i++)
                    {
                        if (m_lstRightListBoxItems[i].LeftIndex > itemIndex)
                        {
                            m_lstRightListBoxItems[i].LeftIndex = m_lstRightListBoxItems[i].LeftIndex - 1;
                        }
                    }
                }

            }
            // The add buttons follow whether any left rows remain.
            if (LeftListBox.Items.Count == 0)
            {
                btnAdd.Enabled = false;//false
                btnAddAll.Enabled = false; //false

            }
            else
            {
                btnAdd.Enabled = true;
                btnAddAll.Enabled = true;
            }

            // The remove buttons are enabled even when every selected row was already on the right
            // and nothing was added.
            btnRemove.Enabled = true;
            btnRemoveAll.Enabled = true;
        }



        /// <summary>
        /// An ampersand underlines the letter after it and makes Alt plus that letter press the
        /// button: Alt+A adds, Alt+D adds all, Alt+R removes and Alt+E removes all. The texts are
        /// the same as the designer's.
        /// </summary>
        private void SetAccelKeys()
        {
            btnAdd.Text = "&Add";
            btnAddAll.Text = "A&dd All";
            btnRemove.Text = "&Remove";
            btnRemoveAll.Text = "R&emove All";
        }

        /// <summary>
        /// Runs once when the control first loads, after any items given to Add beforehand.
        /// </summary>
        private void ListBoxControl_Load(object sender, EventArgs e)
        {
            // Both item lists are created in the constructor, so they can be filled before the
            // control loads.
            btnRemove.Enabled = false;//false
            // Both remove buttons start disabled here, even if AddToRightListBox already filled
            // the right list.
            btnRemoveAll.Enabled = false; //false
            // Any button text set earlier through the Text properties is replaced here.
            SetAccelKeys();

        }
       /// <summary>
       /// Recomputes the four buttons from the visible rows only. Remove needs a selected right
       /// row, remove all needs any right row, add needs a selected left row, and add all needs any
       /// left row. The cItem models are not read.
       /// </summary>
       public  void RefreshListControl()
       {
           btnRemove.Enabled = RightListBox.SelectedItems.Count > 0 ? true : false;
           btnRemoveAll.Enabled =RightListBox.Items.Count >0 ? true :false;
           btnAdd.Enabled = LeftListBox.SelectedItems.Count >0 ? true : false;
           btnAddAll.Enabled =LeftListBox.Items.Count >0 ? true :  false ;
       }

        /// <summary>
        /// Takes each selected right row off the right list. In copy mode the entry just disappears
        /// from the right, since it is still on the left. In move mode it is appended to the end of
        /// the left list.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            // With no selected rows the click does nothing, and the buttons keep their state.
            if (RightListBox.SelectedItems.Count == 0)
                return;

            ListBox.SelectedIndexCollection iIndices = RightListBox.SelectedIndices;
            // The selection is copied first, because removing rows and moving the highlight both
            // change the live selection collections.
            int[] selectedIndices = new int[iIndices.Count];
            iIndices.CopyTo(selectedIndices, 0);
            for (int i = 0; i < selectedIndices.Length; i++)
            {
                // The copied indices are ascending and each earlier pass removed one row above,
                // so the current position is the copied index less the passes already made.
                int itemIndex = selectedIndices[i] - i;
                // The row text and position together identify the entry, because display names
                // alone can repeat.
                string txt = RightListBox.Items[itemIndex].ToString();
                if (!m_bDeleteOriginal)
                {

                    cItem itemToRemove = null;
                    // The scan keeps the last matching entry; while RightIndex equals the row
                    // position, at most one entry can match.
                    foreach (cItem o in m_lstRightListBoxItems)
                    {
                        if (o.DisplayName == txt && o.RightIndex == itemIndex)
                        {
                            itemToRemove = o;
                          
                        }

                    }
                    // Entries below the removed row move up one place, so their RightIndex drops
                    // by one. With A, B, C at 0 to 2, removing B at 1 leaves C with 2 - 1 = 1, its
                    // row after RemoveAt. The removed entry itself is not greater than its own
                    // index, so it keeps 1.
                    for (int j = 0; j < m_lstRightListBoxItems.Count; j++)
                    {
                        if (m_lstRightListBoxItems[j].RightIndex > itemIndex)
                        {
                            m_lstRightListBoxItems[j].RightIndex = m_lstRightListBoxItems[j].RightIndex - 1;
                        }

                    }
                    if (itemToRemove != null)
                        {


                            // The highlight is chosen while the row still exists, so
                            // SetSelectedItem counts it: removing row 1 of three highlights row 0.
                            SetSelectedItem(itemToRemove.RightIndex,false);
                          
                            
                            m_lstRightListBoxItems.Remove(itemToRemove);
                            RightListBox.Items.RemoveAt(itemIndex);

                                
                            }
                }
                else
                {
                    cItem itemToRemove = null;
                    foreach (cItem o in m_lstRightListBoxItems)
                    {
                        if (o.DisplayName == txt && o.RightIndex == itemIndex)
                        {
                            itemToRemove = o;

                        }

                    }
                    for (int j = 0; j < m_lstRightListBoxItems.Count; j++)
                    {
                        if (m_lstRightListBoxItems[j].RightIndex >itemIndex)
                        {
                            m_lstRightListBoxItems[j].RightIndex = m_lstRightListBoxItems[j].RightIndex - 1;
                        }


                       

                    }

                    if (itemToRemove != null)
                    {
                        // Move mode changes no highlight. The entry leaves the right list before
                        // it goes back to the left.
                        m_lstRightListBoxItems.Remove(itemToRemove);
                        RightListBox.Items.RemoveAt(itemIndex);
                      


                        // The entry returns at the end of the left list, not at its former
                        // position. LeftIndex becomes its new row and RightIndex is set to -1, the
                        // off-the-right value.
                        itemToRemove.LeftIndex = LeftListBox.Items.Count;
                        itemToRemove.RightIndex = -1;
                        m_lstLeftListBoxItems.Add(itemToRemove);
                        LeftListBox.Items.Add(itemToRemove.DisplayName);


                    }
                }
                // The button state is recomputed on every pass, so the last pass decides the final
                // state.
                if (RightListBox.Items.Count == 0)
                {
                    btnRemoveAll.Enabled = false;//false
                    btnRemove.Enabled = false;
                }

                // Unequal counts mean some left entry may still be missing from the right: five
                // left and three right enables both add buttons. With equal counts they keep their
                // earlier state.
                if (RightListBox.Items.Count != LeftListBox.Items.Count)
                {
                    btnAdd.Enabled = true;
                    btnAddAll.Enabled = true;
                }

                // An empty left model overrides the step above and turns the add buttons off.
                if (m_lstLeftListBoxItems.Count <= 0)
                {
                    btnAdd.Enabled = false;
                    btnAddAll.Enabled = false;
                }
            }

        }

        
        

        /// <summary>
        /// Copy mode adds every left entry not yet on the right; move mode moves all of them. The
        /// selection of either list is not used.
        /// </summary>
        private void btnAddAll_Click(object sender, EventArgs e)
        {
            if (!m_bDeleteOriginal)
            {
                // With nothing on the right there is nothing to compare against, so every left
                // entry is added in order and gets RightIndex 0, 1, 2 and so on.
                if (m_lstRightListBoxItems.Count == 0)
                {
                    foreach (cItem item in m_lstLeftListBoxItems)
                    {
                        item.RightIndex = RightListBox.Items.Count;
                        m_lstRightListBoxItems.Add(item);
                        RightListBox.Items.Add(item.DisplayName);


                    }
                }
                else
                {
                    foreach (cItem newItem in m_lstLeftListBoxItems)
                    {
                        bool blnDisplayed = false;

                        // A fresh copy of the right model is taken for each left entry, after any
                        // earlier additions, so the check also sees entries added earlier in the
                        // same click.
                        List<cItem> m_lstListBoxItems = new List<cItem>(m_lstRightListBoxItems);

                        foreach (cItem pItem in m_lstListBoxItems)
                        {
                            // The same identity rule as the add button: the display name together
                            // with LeftIndex.
                            if (newItem.DisplayName == pItem.DisplayName && newItem.LeftIndex == pItem.LeftIndex)
                            {
                                blnDisplayed = true;
                                break;
                            }
                        }
                        if (!blnDisplayed)
                        {
                            newItem.RightIndex = RightListBox.Items.Count;
                            m_lstRightListBoxItems.Add(newItem);
                            RightListBox.Items.Add(newItem.DisplayName);
                        }
                    }

                }
                // The last right row is highlighted; in move mode nothing is highlighted.
                SetSelectedItem(RightListBox.Items.Count - 1, true);
            }
            else
            {
                foreach (cItem item in m_lstLeftListBoxItems)
                {
                    item.RightIndex = RightListBox.Items.Count;
                    // LeftIndex -1 marks an entry that is no longer in the left list. RightIndex
                    // continues from the current right count, so with two rows on the right the
                    // first moved entry gets 2.
                    item.LeftIndex = -1;
                    m_lstRightListBoxItems.Add(item);
                    RightListBox.Items.Add(item.DisplayName);
                }

                // The left side is emptied after the loop rather than inside it, because changing
                // a List<T> while a foreach walks it throws.
                m_lstLeftListBoxItems.Clear();
                LeftListBox.Items.Clear();
            }
                        // In either mode both add buttons go off and both remove buttons go on,
                        // even when the left list was empty and nothing moved.
                        btnAddAll.Enabled = false;//false
                btnAdd.Enabled = false;  //false
                btnRemoveAll.Enabled = true ; 
                btnRemove.Enabled = true;



        }

        /// <summary>
        /// Empties the right list. In copy mode the entries simply vanish from it; in move mode
        /// they return to the left list.
        /// </summary>
        private void btnRemoveAll_Click(object sender, EventArgs e)
        {
            if (!m_bDeleteOriginal)
            {

                // In copy mode the entries are still in the left list, so only the right side is
                // cleared.
                m_lstRightListBoxItems.Clear();
                RightListBox.Items.Clear();
            }
            else
            {
                foreach (cItem item in m_lstRightListBoxItems)
                {
                    // Each entry is appended to the left list with indexes continuing from the
                    // left count: with three left rows the returned entries get 3, 4 and so on,
                    // and RightIndex becomes -1.
                    item.LeftIndex = LeftListBox.Items.Count;
                    item.RightIndex = -1;
                    m_lstLeftListBoxItems.Add(item);
                    LeftListBox.Items.Add(item.DisplayName);


                }
                // Cleared after the loop, for the same foreach reason as in btnAddAll_Click.
                m_lstRightListBoxItems.Clear();
                RightListBox.Items.Clear();
            }

            btnRemoveAll.Enabled = false;//false
            btnRemove.Enabled = false;  //false
            // The add buttons are enabled when the left model has entries; otherwise they keep
            // their earlier state.
            if (m_lstLeftListBoxItems.Count > 0)
                {
                        btnAddAll.Enabled = true ;
                        btnAdd.Enabled = true;
                }


        }

        /// <summary>
        /// Handles a drop on the right list by transferring the left list's current selection, with
        /// the same steps as the add button. The dragged data itself is not read.
        /// </summary>
        private void RightListBox_DragDrop(object sender, DragEventArgs e)
        {
            // A drag started from the right list sets this flag, so dropping its own rows back on
            // it does nothing.
            if (m_bRightDragActive) return;
            ListBox.SelectedObjectCollection DisplayNames = LeftListBox.SelectedItems;
            ListBox.SelectedIndexCollection iIndices = LeftListBox.SelectedIndices;
            int selectedCount = LeftListBox.SelectedItems.Count;
            for (int j = 0; j < selectedCount; j++)
            {
                // The slot choice follows the add button's: in move mode each pass takes the first
                // remaining selected row.
                int slot = m_bDeleteOriginal ? 0 : j;
                string txt = DisplayNames[slot].ToString();
                int itemIndex = iIndices[slot];
                bool blnDisplayed = false;
                if (!m_bDeleteOriginal)
                {
                    foreach (cItem i in m_lstRightListBoxItems)
                    {
                        if (i.DisplayName == txt && i.LeftIndex == itemIndex)
                        {
                            blnDisplayed = true;
                        }
                    }
                    // As in the add button, a row is copied only when no right entry has both its
                    // name and its LeftIndex.
                    if (!blnDisplayed)
                    {
                        foreach (cItem i in m_lstLeftListBoxItems)
                        {
                            if (i.LeftIndex == itemIndex)
                            {

                                i.RightIndex = RightListBox.Items.Count;
                                m_lstRightListBoxItems.Add(i);
                                RightListBox.Items.Add(i.DisplayName);


                                // Only the last pass highlights, matching the add button.
                                if (j == LeftListBox.SelectedItems.Count - 1)
                                    SetSelectedItem(RightListBox.Items.Count - 1, true);

                                break;
                            }
                        }
                       
                    }

                }
                else
                {
                    // Move mode: the entry is moved to the right and its left row is removed by
                    // its LeftIndex.
                    foreach (cItem i in m_lstLeftListBoxItems)
                    {
                        if (i.LeftIndex == itemIndex)
                        {
                            cItem item = i;

                            item.RightIndex = RightListBox.Items.Count;
                            m_lstRightListBoxItems.Add(item);
                            RightListBox.Items.Add(item.DisplayName);
                            m_lstLeftListBoxItems.Remove(i);
                            LeftListBox.Items.RemoveAt(i.LeftIndex);



                            break;

                        }
                    }
                    // This keeps LeftIndex equal to the row after the removal, for left entries
                    // and for entries already moved, as in the add button.
                    for (int i = 0; i < m_lstLeftListBoxItems.Count; i++)
                    {
                        if (m_lstLeftListBoxItems[i].LeftIndex > itemIndex)
                        {
                            m_lstLeftListBoxItems[i].LeftIndex = m_lstLeftListBoxItems[i].LeftIndex - 1;
                        }

                    }
                    for (int i = 0; i < m_lstRightListBoxItems.Count; i++)
                    {
                        if (m_lstRightListBoxItems[i].LeftIndex > itemIndex)
                        {
                            m_lstRightListBoxItems[i].LeftIndex = m_lstRightListBoxItems[i].LeftIndex - 1;
                        }

                    }

                }

            }

            // No left rows means nothing is left to add.
            if (LeftListBox.Items.Count == 0)
            {
                btnAdd.Enabled = false;//false
                btnAddAll.Enabled = false; //false
            }

            else if (!m_bDeleteOriginal && RightListBox.Items.Count == LeftListBox.Items.Count)
            {
                // In copy mode, equal counts mean every left row is now on the right. With rows
                // left and unequal counts, the add buttons keep their state.
                btnAdd.Enabled = false;//false
                btnAddAll.Enabled = false; //false

            }
            // The remove buttons are enabled after every drop, whether or not anything was
            // transferred.
            btnRemove.Enabled = true;
                btnRemoveAll.Enabled = true;


        }

        /// <summary>
        /// Starts a drag of the row under the pointer as soon as the mouse button goes down,
        /// offering only Copy. DoDragDrop does not return until the drop or cancel.
        /// </summary>
        private void LeftListBox_MouseDown(object sender, MouseEventArgs e)
        {
            // IndexFromPoint gives -1 when the point is below the last row, and the range check
            // then skips the drag.
            int itemIndex = LeftListBox.IndexFromPoint(e.X, e.Y);
            if ((itemIndex >= 0) && (itemIndex < LeftListBox.Items.Count))
                LeftListBox.DoDragDrop(LeftListBox.Items[itemIndex], DragDropEffects.Copy);
        }
        #endregion

        /// <summary>
        /// Shows copy when the data carries a string and the source allows exactly Copy, which is
        /// what the left list's drag offers. Anything else, including the right list's own Move
        /// drag, shows move.
        /// </summary>
        private void RightListBox_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.StringFormat) &&
	            (e.AllowedEffect == DragDropEffects.Copy))
	        e.Effect = DragDropEffects.Copy;
                else
                    e.Effect = DragDropEffects.Move;

        }


        private void RightListBox_DragOver(object sender, DragEventArgs e)
        {

        }
    


        /// <summary>
        /// The working-area origin read in RightListBox_QueryContinueDrag to turn screen
        /// coordinates into desktop ones.
        /// </summary>
        Point screenOffset;
        private int indexOfItemUnderMouseToDrag;
        /// <summary>
        /// True only while a drag started from the right list is running; RightListBox_DragDrop
        /// ignores drops during it.
        /// </summary>
        private bool m_bRightDragActive;

        private void LeftListBox_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
        }

        private void RightListBox_MouseDown(object sender, MouseEventArgs e)
        {
            // Drags the row under the pointer; the right list's own drop handler ignores it.
            int itemIndex = RightListBox.IndexFromPoint(e.X, e.Y);
            // Only a press on an actual row starts a drag.
            if ( itemIndex > -1)
            {
                // DoDragDrop blocks until the drag ends, so the flag spans the whole drag, and
                // finally clears it even when the drag throws.
                m_bRightDragActive = true;
                try
                {
                    RightListBox.DoDragDrop(RightListBox.Items[itemIndex], DragDropEffects.Move);
                }
                finally
                {
                    m_bRightDragActive = false;
                }
            }
        }

        /// <summary>
        /// Called repeatedly during the right list's drag. It cancels the drag as soon as the
        /// pointer leaves the form's bounds.
        /// </summary>
        private void RightListBox_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            // Form.DesktopBounds is measured from the working area, while Control.MousePosition is
            // in screen coordinates. Subtracting the working-area origin converts the pointer:
            // with the working area starting at (0, 40), a pointer at screen Y 140 is compared as
            // 100 with the form's Top.
            screenOffset = SystemInformation.WorkingArea.Location;
            ListBox lb = sender as ListBox;
            if (lb != null)
            {
                // FindForm returns null when the list is not hosted on a form, so the bounds check
                // below needs a form parent.
                Form frm = lb.FindForm();
                if ((Control.MousePosition.X - screenOffset.X < frm.DesktopBounds.Left) ||
                    (Control.MousePosition.X - screenOffset.X > frm.DesktopBounds.Right))
                {

                    // Cancel ends the drag without a drop; while the pointer stays inside, Action
                    // keeps the value Windows Forms set.
                    e.Action = DragAction.Cancel;

                }
                else if ((Control.MousePosition.Y - screenOffset.Y < frm.DesktopBounds.Top) ||
                    (Control.MousePosition.Y - screenOffset.Y > frm.DesktopBounds.Bottom))
                {
                    // The vertical check is made only when the pointer is within the horizontal
                    // bounds, so leaving on either side is enough to cancel.
                    e.Action = DragAction.Cancel;
                }
         
             }


        }
    }


    
}
