using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

namespace Sony.PELVOVAN.Utility.VCFS
{
    /// <summary>
    /// Provides the treeview with three states checkboxes.
    /// </summary>
    public class ThreeStateTreeView : TreeView
    {
        #region Member Variables
        private ThreeStateTreeViewCheckBoxs _ThreeStateTreeViewCheckboxs =
                ThreeStateTreeViewCheckBoxs.DisplayCheckBoxsWithoutThreeState;
        //check images
        private ImageList _InternalStateImageList = null;
        #endregion

        /// <summary>
        /// ThreeStateTreeView constructor.
        /// </summary>
        public ThreeStateTreeView()
        {
            // Starts in three-state mode, which turns the built-in check boxes off.
            this.UseThreeStateCheckBoxes =
                ThreeStateTreeViewCheckBoxs.DisplayCheckBoxsWithThreeState;
        }

        /// <summary>
        /// This method is the underneath procedure when the tree's handle has been created.
        /// </summary>
        /// <param name="e">EventArgs</param>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            SystemImageList.SetTVImageList(this.Handle);
            // The list is built only on the first handle creation and reused when the handle is
            // recreated.
            if (_InternalStateImageList == null)
            {
                //prepare the state image list
                _InternalStateImageList = new ImageList();
                using (Graphics g = this.CreateGraphics())
                {
                    //get the checkbox size
                    Size size = CheckBoxRenderer.GetGlyphSize(g,
                            System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal);

                    //images to draw
                    _InternalStateImageList.Images.Add(Sony.PELVOVAN.Utility.VCFS.Properties.Resources.enable_off);     //border without check
                    // Slots 0 and 1 hold the same image; 1 is the index nodes are reset to.
                    _InternalStateImageList.Images.Add(Sony.PELVOVAN.Utility.VCFS.Properties.Resources.enable_off);     //border without check

                    // Positions must stay in this order: 1, 5, 8 and 12 are the indexes
                    // OnBeforeExpand keeps, and UpdateNode writes 1 and 5.
                    _InternalStateImageList.Images.Add(GetStateImage(System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedHot, size));      //normal without
                    _InternalStateImageList.Images.Add(GetStateImage(System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedPressed, size));

                    _InternalStateImageList.Images.Add(GetStateImage(System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedDisabled, size));      //disable without
                    _InternalStateImageList.Images.Add(Sony.PELVOVAN.Utility.VCFS.Properties.Resources.enable_on);      //normal with

                    _InternalStateImageList.Images.Add(GetStateImage(System.Windows.Forms.VisualStyles.CheckBoxState.CheckedHot, size));       //normal with
                    _InternalStateImageList.Images.Add(GetStateImage(System.Windows.Forms.VisualStyles.CheckBoxState.CheckedPressed, size));
                    _InternalStateImageList.Images.Add(Sony.PELVOVAN.Utility.VCFS.Properties.Resources.disable_on);     //disable with

                    _InternalStateImageList.Images.Add(GetStateImage(System.Windows.Forms.VisualStyles.CheckBoxState.MixedNormal, size));
                    _InternalStateImageList.Images.Add(GetStateImage(System.Windows.Forms.VisualStyles.CheckBoxState.MixedHot, size));
                    _InternalStateImageList.Images.Add(GetStateImage(System.Windows.Forms.VisualStyles.CheckBoxState.MixedPressed, size));
                    _InternalStateImageList.Images.Add(Sony.PELVOVAN.Utility.VCFS.Properties.Resources.disable_off);     //disable without
                }
                // Every node is set to index 1 on the first handle creation only, so check states
                // set later are kept when the handle is recreated.
                InitializeNodesState(this.Nodes);
                // A tree disabled before it had a handle takes the disabled looks now.
                if (!this.Enabled)
                {
                    OnEnabledChanged(EventArgs.Empty);
                }
            }
            this.StateImageList = _InternalStateImageList;
        }

        /// <summary>
        /// This method is the underneath procedure when the tree's enable state has been changed.
        /// </summary>
        /// <param name="e">EventArgs</param>
        /// [Note] Change the UI on enable-disable, this is for partition for VCF to see the difference.
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);

            // Disabling moves the first image to the end three times. Every index then shows the
            // image that sat three places later, wrapping at 13. From the initial layout, index 5
            // (enable_on) then shows disable_on from 8, and index 1 shows the image from 4.
            // Enabling moves ten more, which brings the list back to its initial layout. Nodes keep
            // their StateImageIndex; only the shared list changes what they display. Before the
            // handle is created there is no list yet; OnHandleCreated then applies the looks.
            for (int i = 0; null != this._InternalStateImageList && i < (this.Enabled ? 10 : 3); i++)
            {
                Image imageFirst = this._InternalStateImageList.Images[0];
                this._InternalStateImageList.Images.RemoveAt(0);
                this._InternalStateImageList.Images.Add(imageFirst);
            }
        }

        /// <summary>
        /// OnBeforeExpand event fired before a node is expanded.
        /// Check through child nodes' state image and adjust them accordingly.
        /// </summary>
        /// <param name="e">Cencel event arguments</param>
        /// [Note] To invoke correct dialog while checking-unchecking, we need to reset child nodes to default state image index.
        protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
        {
            base.OnBeforeExpand(e);

            // Only the direct children of the expanding node are checked, not deeper levels.
            // Children at 1, 5, 8 or 12 keep their index, and any other value, such as a hot,
            // pressed or mixed slot, is reset to 1.
            foreach (TreeNode node in e.Node.Nodes)
            {
                switch (node.StateImageIndex)
                {
                    case (int)CheckBoxStates.UNChecked:
                    case (int)CheckBoxStates.Checked:
                    case (int)CheckBoxStates.HalfChecked:
                    case (int)CheckBoxStates.DisableCheck:
                        break;
                    default:
                        node.StateImageIndex = (int)CheckBoxStates.UNChecked;
                        break;
                }
            }
        }

        /// <summary>
        /// Gets or sets the whether CheckBoxs are displayed next to the tree nodes in a TreeView control.
        /// </summary>
        [Browsable(false)]
        public new bool CheckBoxes
        {
            get
            {
                return base.CheckBoxes;
            }
            set
            {
                // This also overwrites the mode field, so whichever of the two properties is set
                // last decides the mode.
                base.CheckBoxes = value;
                if (value)
                {
                    this._ThreeStateTreeViewCheckboxs = ThreeStateTreeViewCheckBoxs.DisplayCheckBoxsWithoutThreeState;
                }
                else
                {
                    this._ThreeStateTreeViewCheckboxs = ThreeStateTreeViewCheckBoxs.HideCheckBoxsWithoutThreeState;
                }
            }
        }

        /// <summary>
        /// Gets or sets the whether CheckBoxs are displayed next to the tree nodes in a TreeView control.
        /// </summary>
        [Category("Three State TreeView")]
        [DefaultValue(ThreeStateTreeViewCheckBoxs.DisplayCheckBoxsWithoutThreeState)]
        [Browsable(false)]
        public ThreeStateTreeViewCheckBoxs UseThreeStateCheckBoxes
        {
            get
            {
                return _ThreeStateTreeViewCheckboxs;
            }
            set
            {
                _ThreeStateTreeViewCheckboxs = value;
                // The first two cases call the CheckBoxes setter, which stores the same mode again;
                // the three-state case sets the base property, so its mode is kept.
                switch (_ThreeStateTreeViewCheckboxs)
                {
                    case ThreeStateTreeViewCheckBoxs.DisplayCheckBoxsWithoutThreeState:
                        this.CheckBoxes = true;
                        break;
                    case ThreeStateTreeViewCheckBoxs.HideCheckBoxsWithoutThreeState:
                        this.CheckBoxes = false;
                        break;
                    // Built-in check boxes stay off in three-state mode so the glyphs come from
                    // the control's own state image list.
                    case ThreeStateTreeViewCheckBoxs.DisplayCheckBoxsWithThreeState:
                        base.CheckBoxes = false;
                        break;
                    default:
                        Debug.WriteLine("Wrong UseThreeStateCheckBoxes Attribute.");
                        break;
                }
            }
        }


        #region DrawingMethod
        /// <summary>
        /// Get the checkbox's image according to states.
        /// </summary>
        /// <param name="state">the state of the checkbox </param>
        /// <param name="imageSize">the checkbox's size</param>
        /// <returns>a checkbox image</returns>
        private Image GetStateImage(System.Windows.Forms.VisualStyles.CheckBoxState state, System.Drawing.Size imageSize)
        {
            // the checkbox image is 13x13 px,plus 3 transparent px,so it can be the same as the icon
            Bitmap bitmap = new Bitmap(16, 16);
            // The glyph is centered in a 16x16 bitmap. A 13x13 glyph starts at (1, 1), since (16 -
            // 13) / 2 is 1 in integer division. A glyph larger than 16 gets a negative offset and
            // is clipped.
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                //calculate the start position
                Point startPoint = new Point((16 - imageSize.Width) / 2, (16 - imageSize.Height) / 2);
                //draw the image
                System.Windows.Forms.CheckBoxRenderer.DrawCheckBox(g, startPoint, state);
            }
            return bitmap;
        }
        #endregion


        #region DataProcessMethod
        /// <summary>
        /// Initialize the nodes state image to the default image.
        /// </summary>
        /// <param name="nodes">the nodes to be initialized</param>
        private void InitializeNodesState(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                node.StateImageIndex = (int)CheckBoxStates.UNChecked;
                // Recursion goes as deep as the tree.
                if (node.Nodes.Count != 0)
                {
                    InitializeNodesState(node.Nodes);
                }
            }
        }
        #endregion

        #region API_method
        /// <summary>
        /// Update the node.
        /// </summary>
        /// <param name="node">the node to be updated</param>
        public void UpdateNode(TreeNode node)
        {
            if (null != node)
            {
                // StateImageIndex is read as a CheckBoxStates value, so the enum values must match
                // positions in the state image list.
                switch ((CheckBoxStates)node.StateImageIndex)
                {
                    //checkbox is "unchecked" or "undetermined"
                    case CheckBoxStates.UNChecked:
                    // Unchecked and mixed both become 5, and only this branch also selects the
                    // node.
                    case CheckBoxStates.HalfChecked:
                        node.StateImageIndex = (int)CheckBoxStates.Checked;
                        this.SelectedNode = node;
                        break;
                    //checkbox is "checked"
                    case CheckBoxStates.Checked:
                        node.StateImageIndex = (int)CheckBoxStates.UNChecked;
                        break;
                    //the "enable" and "disable" checkbox can't be clicked
                    case CheckBoxStates.DisableCheck:
                        break;
                    // Any index not named in the cases above falls back to 1.
                    default:
                        node.StateImageIndex = (int)CheckBoxStates.UNChecked;
                        break;
                }
            }
        }


        /// <summary>
        /// Set node check state
        /// </summary>
        /// <param name="node">the node to be set</param>
        /// <param name="state">the state to be set</param>
        public void SetNodeCheckState(TreeNode node, CheckBoxStates state)
        {
            if (null != node)
            {
                // The enum value is written unchanged as the image index, with no range check.
                node.StateImageIndex = (int)state;
            }
        }

        /// <summary>
        /// Judge whether the checkbox is clicked or not.
        /// </summary>
        /// <param name="xPos">x posotion of the click spot</param>
        /// <param name="yPos">y position of the click spot</param>
        /// <returns>the judgement result</returns>
        public bool IsClickOnCheckBox(int xPos, int yPos)
        {
            bool result = false;
            TreeViewHitTestInfo ht = this.HitTest(xPos, yPos);
            //Click spot is on the statimage and the statimage is the checkbox
            if (ht.Location == TreeViewHitTestLocations.StateImage)
            {
                // A hit on any state image counts, including the disabled looks.
                result = true;
            }
            return result;
        }

        /// <summary>
        ///  Set the icon for the node with the specified icon.
        /// </summary>
        /// <param name="image">the icon to be set</param>
        /// <param name="node">the node to be set</param>
        /// <returns>the set result</returns>
        public bool SetNodeIcon(Image image, TreeNode node)
        {
            bool result = false;
            return result;
        }

        /// <summary>
        ///  Set the icon for the node with the specifyed icon index in the imagelist.
        /// </summary>
        /// <param name="imageIndex">the icon index to be set</param>
        /// <param name="node">the node to be set</param>
        /// <returns>the set result</returns>
        /// [Note] In XP, the icon will be display transparently, thus we need to reset the backcolor and backmask
        public bool SetNodeIcon(int imageIndex, ref TreeNode node)
        {
            bool result = false;
            if (null != node)
            {
                // Index 0 is refused as well as out-of-range values; in that case the node is left
                // unchanged and false is returned.
                if (0 < imageIndex && imageIndex < this.ImageList.Images.Count)
                {
                    node.ImageIndex = imageIndex;
                    node.SelectedImageIndex = imageIndex;
                    result = true;
                }
            }
            return result;
        }
        #endregion
    }
}
