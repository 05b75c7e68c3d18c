using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace System.Windows.Forms
{
    /// <summary>
    /// Multiple selection lives in m_SelectedNodes and is shown through node colors; the native
    /// TreeView still tracks one selected node.
    /// </summary>
    class TreeViewCntrl : TreeView
    {
        //Replay Support
        public void ReplayMsg(string ControllerId, string FilterId, Object msg, int RecentProgress)
        {
            // Throws InvalidCastException when msg is not a BusManagerWrapper.MessageStruct.
            BusManagerWrapper.MessageStruct Msg = (BusManagerWrapper.MessageStruct)msg;
            string strMsgInfo = string.Format("{0}_{1}   {2}", ControllerId, FilterId, Msg.ToString());
        }
        public void ReplayFinished(string ControllerIderId, string FilterID, string Error)
        {
        }
        public void ReplayStopped(string ControllerId, string FilterId)
        {
        }

        private void StartReplay(string ControllerId, string FilterId, string FileName)
        {
            try
            {
                // Any failure is shown in a message box and not passed to the caller.
                CanReplay.ReplayManager ObjReplay = CanReplay.ReplayManager.instance;
                CanReplay.CANReplayInfo info = new CanReplay.CANReplayInfo();
                info.ControllerId = ControllerId;
                info.FilterId = FilterId;
                info.FileName = FileName;
                info.SettingXml = "";
                ObjReplay.StartReplay(info);
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message);
            }
        }
        private void StopAllCanReplay()
        {
            try
            {
                CanReplay.ReplayManager ObjReplay = CanReplay.ReplayManager.instance;
                ObjReplay.StopAllReplay();
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message);
            }
        }

        /// <summary>
        /// Returns the live list, not a copy; changes made through it are not repainted.
        /// </summary>
        public List<TreeNode> SelectedNodes
        {
            get { return m_SelectedNodes; }
        }

        //contains all the selected nodes right now
        List<TreeNode> m_SelectedNodes = new List<TreeNode>();
        private bool IsLeftClicked;

        protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
        {
            base.OnBeforeSelect(e);
            // Exact comparison: Ctrl+Shift counts as neither key and behaves like a plain click.
            bool bIsControlPressed = ModifierKeys == Keys.Control;
            bool bIsShiftPressed = ModifierKeys == Keys.Shift;

            //cancel selection if control key is pressed and node is already selected.
            //also remove the node from selected list and repaint the selected nodes
            //important: repainting should be done after canceling the selection else the node will not be unpainted
            if (bIsControlPressed && m_SelectedNodes.Contains(e.Node))
            {
                e.Cancel = true;
                //unpaint all nodes
                RemovePaintFromNodes();
                m_SelectedNodes.Remove(e.Node);
                //paint back selected nodes
                PaintSelectedNodes();
                //this flag will cancel the OnAfterSelected coming our way nest
                IsLeftClicked = false;
                return;
            }

            //if node is getting selected normally, then set this as the first node
            //also remove focus from previously selected nodes
            m_LastNode = e.Node;
            // A Shift-click keeps the previous anchor, so a range always starts at the last
            // non-Shift selection.
            if (!bIsShiftPressed)
                m_FirstNode = e.Node;
        }

        //this is where we will handle multiple selection
        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            bool bIsControlKeyDown = ModifierKeys == Keys.Control;
            bool bIsShiftKeyDown = ModifierKeys == Keys.Shift;

            if (bIsControlKeyDown)
            {
                if (!m_SelectedNodes.Contains(e.Node))
                {
                    //first time adding a node
                    if (m_SelectedNodes.Count == 0)
                    {
                        m_SelectedNodes.Add(e.Node);
                    }
                    //will allow to select only if nodes are at same level in the treeview,
                    //i.e. they are siblings
                    else if (e.Node.Parent == m_SelectedNodes[0].Parent
                    || e.Node.Level == m_SelectedNodes[0].Level)
                    {
                        // Only level-3 nodes (Level counts from 0 at the roots) accumulate; at
                        // other levels a Ctrl-click replaces the selection with this node alone.
                        if (e.Node.Level == 3)
                            m_SelectedNodes.Add(e.Node);

                        else
                            AddSelectedNodeIfControlPressed(e.Node);
                    }
                    else
                    AddSelectedNodeIfControlPressed(e.Node);
                }
                //remove node from selected nodes if it is clicked again.
                //also remove color from the node.
                else
                {
                    
                        RemovePaintFromNodes();
                        m_SelectedNodes.Remove(e.Node);
                }

                    //paint back selected nodes
                    PaintSelectedNodes();
                
                
}

            else if(bIsShiftKeyDown)
            {
                //if the nodes are at same level and parentheses then process them only
                TreeNode firtTmpNode = m_FirstNode;
                TreeNode endTmpNode = e.Node;

                // Ranges are built only between level-3 siblings; otherwise the click becomes a
                // single selection and the new anchor.
                if (e.Node.Parent == firtTmpNode.Parent
                    && e.Node.Level == firtTmpNode.Level)
                {
                    if (e.Node.Level == 3)
                    {
                        bool bIsAscSelection =false;
                        bool bIsDescSelection = false;
                        // Equal indices mean the anchor itself was clicked: the loop is skipped
                        // and only that node is added.
                        if (firtTmpNode.Index < endTmpNode.Index)
                        {
                            bIsAscSelection = true;
                        }
                        else if (firtTmpNode.Index > endTmpNode.Index)
                        {
                            bIsDescSelection = true;
                        }
                        TreeNode tempNode = m_FirstNode;

                        //unpaint all nodes
                        RemovePaintFromNodes();
                        m_SelectedNodes.Clear();
                        // m_LastNode equals e.Node here, set in OnBeforeSelect. E.g. anchor index
                        // 2 and click index 5 add 2, 3, 4 in the loop and 5 afterwards; anchor 5
                        // and click 2 add 5, 4, 3, then 2.
                        while (tempNode != m_LastNode)
                        {
                            if (!m_SelectedNodes.Contains(tempNode))
                            {
                                m_SelectedNodes.Add(tempNode);
                            }
                            try
                            {
                                if (bIsAscSelection)
                                {
                                    tempNode = tempNode.NextNode;
                                }
                                else if (bIsDescSelection)
                                {
                                    tempNode = tempNode.PrevNode;
                                }
                            }
                            catch (Exception ex)
                            {
                                BusManagerWrapper.DsUtils.SetStackTraceMessage("Error in selection os a tree node. " + ex.Message);
                            }
                        }
                        // The loop stops before the clicked node, so it is added here.
                        m_SelectedNodes.Add(m_LastNode);
                    }
                    else
                        AddSelectedNodeIfShiftPressed(e.Node);

                }
                else
                    AddSelectedNodeIfShiftPressed(e.Node);


                //paint back selected nodes
                PaintSelectedNodes();
            }

            else if(!m_SelectedNodes.Contains(e.Node) || IsLeftClicked)
            {
                //unpaint all selected nodes
                if (m_SelectedNodes != null && m_SelectedNodes.Count  > 0)
                {
                    // Reached for an unselected node, or a selected one while IsLeftClicked is
                    // set; the set is replaced by this node alone.
                    RemovePaintFromNodes();
                    m_SelectedNodes.Clear();
                }
                //add to list
                m_SelectedNodes.Add(e.Node);
            }

            // The flag covers only one selection change.
            IsLeftClicked = false;
}

        /// <summary>
        /// Replaces the whole selection with this single node; the caller repaints.
        /// </summary>
        private void AddSelectedNodeIfControlPressed(TreeNode node)
        {
            //unpaint all selected nodes
            RemovePaintFromNodes();
            m_SelectedNodes.Clear();
            //add to list
            m_SelectedNodes.Add(node);
        }

        /// <summary>
        /// Also moves the Shift anchor to this node.
        /// </summary>
        private void AddSelectedNodeIfShiftPressed(TreeNode node)
        {
            AddSelectedNodeIfControlPressed(node);
            //lets remember this node for continued shift+ click selection
            m_FirstNode = node;
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            //works only with left button clicks, or click and hold case where upon hold,
            //the right click menu comes up
            if (e.Button == MouseButtons.Left)
                IsLeftClicked = true;

            else
                IsLeftClicked = false;
        }

        //simple method to paint all selected nodes
        protected void PaintSelectedNodes()
        {
            // System highlight colors make the painted nodes look like a native selection.
            foreach (TreeNode node in m_SelectedNodes)
            {
                node.BackColor = SystemColors.Highlight;
                node.ForeColor = SystemColors.HighlightText;
            }
        }

        /// <summary>
        /// Colors come from the first node's TreeView; if that node is detached, no node is reset.
        /// </summary>
        protected void RemovePaintFromNodes()
        {
            if (m_SelectedNodes.Count == 0)
                return;

            TreeNode sampleNode = m_SelectedNodes[0];

            //sometimes TreeView is null and hence backColor not found
            if (sampleNode.TreeView == null)
                return;

            Color rColor = sampleNode.TreeView.BackColor;
            Color fColor = sampleNode.TreeView.ForeColor;

            foreach (TreeNode tn in m_SelectedNodes)
            {
                tn.BackColor = rColor; //back color
                tn.ForeColor = fColor; //fore color
            }
        }

        /// <summary>
        /// True when parentNode is childNode itself or any ancestor, e.g. a grandparent gives true
        /// and a sibling false.
        /// </summary>
        protected bool isParent(TreeNode parentNode, TreeNode childNode)
        {
            //check for same node
            if (parentNode == childNode)
                return true;

            TreeNode tNode = childNode;
            bool bParent = false;

            while (!bParent && tNode != null)
            {
                tNode = tNode.Parent;
                bParent = tNode == parentNode;

            }

            return bParent;
        }

        //we want to base all our selection logic with the treenodes and NOT with what the UI shows.
        //for this reason, we will remember the first selected node and will remember the last selected
        //node also. Thus by shift + click we can simply fire a loop from start to end and could potentially
        //know what treenodes were in those 2 points from TreeNode. For this case I dont really care as to
        //where the nodes are in the UI

        //remembers the last selected node and our selection always ends with this node as the
        //terminal or last node
        protected TreeNode m_LastNode;

        //remembers the first selected node and our selection always starts with this node as the
        //initial node.
        protected TreeNode m_FirstNode;
    }

}
