/*
 * Draws a two-state toggle as a single composed image: a background stretched to the control's
 * size, with a check or uncheck icon centred on top. The background is ActiveImage while the
 * control is held and Background otherwise, and the icon is grayed when the control is disabled.
 * On an enabled control, mouse down sets Active and mouse up clears it, and each change repaints.
 * A click flips Checked, which repaints and raises CheckStateChanged. OnPaintBackground is empty,
 * so OnPaint alone supplies every pixel, drawn through an off-screen bitmap.
 */
using System;
using BradaTia.Resources;
using BradaTia.Windows.Properties;

namespace BradaTia.Windows.Forms
{
    public class ucCheckBox : ucBaseControl
    {
        #region CheckStateChanged
        /// <summary>
        /// 状態変化イベント
        /// </summary>
        public event EventHandler CheckStateChanged;
        #endregion
        #region Member
        /// <summary>
        /// Changed only through the Checked setter, so every change repaints and notifies
        /// subscribers.
        /// </summary>
        bool _checked = false;
        /// <summary>
        /// True between a mouse down and mouse up on an enabled control, and picks ActiveImage over
        /// Background in OnPaint.
        /// </summary>
        bool _active = false;
        System.Drawing.Image _background = BradaTia.Windows.Properties.Resources.CrystalButton;
        System.Drawing.Image _ActiveImage = BradaTia.Windows.Properties.Resources.CrystalButtonA;
        System.Drawing.Image _CheckedIcon = BradaTia.Windows.Properties.Resources.CheckboxChecked;
        System.Drawing.Image _UncheckedIcon = BradaTia.Windows.Properties.Resources.CheckBoxUnchecked;
        #endregion
        #region Constructor
        public ucCheckBox()
        {
        }
        #endregion
        #region Property
        /// <summary>
        /// 選択済みの場合はtrue
        /// </summary>
        public bool Checked
        {
            get { return _checked; }
            // Unlike Active, there is no equality check, so assigning the current value still
            // repaints and raises CheckStateChanged.
            set
            {
                _checked = value;
                base.Refresh();
                if (this.CheckStateChanged != null)
                {
                    this.CheckStateChanged(this, new EventArgs());
                }
            }
        }
        /// <summary>
        /// 操作中の場合はtrue
        /// </summary>
        public bool Active
        {
            get { return _active; }
            set
            {
                // The guard skips needless repaints, for example a second mouse up on a control
                // that is already inactive.
                if (_active != value)
                {
                    _active = value;
                    base.Refresh();
                }
            }
        }

        /// <summary>
        /// 背景画像
        /// </summary>
        public System.Drawing.Image Background
        {
            get { return _background; }
            // Setting any of the four images does not repaint; the new image appears on the next
            // paint.
            set { _background = value; }
        }
        /// <summary>
        /// アクティブイメージ
        /// </summary>
        public System.Drawing.Image ActiveImage
        {
            get { return _ActiveImage; }
            set { _ActiveImage = value; }
        }
        /// <summary>
        /// 選択済みアイコン
        /// </summary>
        public System.Drawing.Image CheckedIcon
        {
            get { return _CheckedIcon; }
            set { _CheckedIcon = value; }
        }
        /// <summary>
        /// 非選択アイコン
        /// </summary>
        public System.Drawing.Image UncheckedIcon
        {
            get { return _UncheckedIcon; }
            set { _UncheckedIcon = value; }
        }
        #endregion
        #region Interface
        /// <summary>
        /// マウスダウン
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            if (this.Enabled)
            {
                this.Active = true;
            }
            // Runs on every mouse down, even when the control is disabled and Active is left
            // alone.
            ScreenSaver.Entity.ClearInnerTimer();
        }

        /// <summary>
        /// マウスアップ
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            if (this.Enabled)
            {
                this.Active = false;
            }
        }
        /// <summary>
        /// クリック
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClick(EventArgs e)
        {
            if (this.Enabled)
            {
                ApplicationEx.TouchingBeep();
                // Toggling through the property repaints and raises CheckStateChanged before the
                // base Click handlers run.
                this.Checked = !Checked;
                base.OnClick(e);
            }
        }
        /// <summary>
        /// ダブルクリック
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDoubleClick(EventArgs e)
        {
            if (this.Enabled)
            {
                // Sends the second press of a double click through OnClick, so it toggles, beeps
                // and raises Click like a single click.
                OnClick(e);
            }
        }

        /// <summary>
        /// 描写
        /// </summary>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            System.Drawing.Graphics g = e.Graphics;
            // The layers are drawn into a bitmap the size of the control and copied to the screen
            // once, after both layers are finished.
            System.Drawing.Bitmap _image = new System.Drawing.Bitmap(this.Width, this.Height);
            System.Drawing.Graphics i = System.Drawing.Graphics.FromImage(_image);


            if (this.Enabled)
            {
                if (this.Active)
                {
                    //<--描写処理-->
                    i.DrawImage(this.ActiveImage, new System.Drawing.Rectangle(0, 0, this.Width, this.Height), new System.Drawing.Rectangle(0, 0, this.ActiveImage.Width, this.ActiveImage.Height), System.Drawing.GraphicsUnit.Pixel);
                }
                else
                {//<--描写処理-->
                    i.DrawImage(this.Background, new System.Drawing.Rectangle(0, 0, this.Width, this.Height), new System.Drawing.Rectangle(0, 0, this.Background.Width, this.Background.Height), System.Drawing.GraphicsUnit.Pixel);
                }
            }
            else
            {//<--描写処理-->
                // A disabled control always shows Background, even if Active is still true.
                i.DrawImage(this.Background, new System.Drawing.Rectangle(0, 0, this.Width, this.Height), new System.Drawing.Rectangle(0, 0, this.Background.Width, this.Background.Height), System.Drawing.GraphicsUnit.Pixel);
            }

            //選択、非選択アイコン

            System.Drawing.Image checkImage = null;
            if (this.Checked)
            {
                checkImage=this.CheckedIcon;
            }
            else
            {
                checkImage = this.UncheckedIcon;
            }

            //中央に描写
            int locationX = (this.Width - checkImage.Width) / 2;
            // Centres the icon. In a 100x40 control with a 24x24 icon, locationX = (100-24)/2 = 38
            // and locationY = (40-24)/2 = 8. An icon larger than the control gets negative offsets
            // and is clipped.
            int locationY = (this.Height - checkImage.Height) / 2;
            if (this.Enabled)
            {
                i.DrawImage(checkImage,locationX,locationY);
            }
            else
            {
                // The gray copy is made on every disabled paint and is disposed by the using block
                // once it is drawn.
                using (var img = BradaTia.Drawing.Imaging.GrayScale.ToGray(checkImage))
                {
                    i.DrawImage(img,locationX,locationY);
                }
            }

            g.DrawImage(_image, 0, 0);

            i.Dispose();
            _image.Dispose();

        }

        /// <summary>
        /// Left empty so the area is not erased before OnPaint, which covers the whole surface
        /// itself.
        /// </summary>
        protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
        {
        }
        #endregion
    }
}
