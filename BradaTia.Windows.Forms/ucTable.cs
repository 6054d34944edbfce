/*
 * A scrollable grid of cells that the caller fills with text, colours, fonts and images, merges
 * into blocks, and that raises UnitClick when a cell is clicked. Cell objects live in a
 * two-dimensional array sized by Line and Column. Initialize rebuilds that array, ResizeTable
 * recomputes cell geometry, and OnPaint draws the visible rows. When IsSlipped is set, mouse drags
 * shift topLocation and a release within 500 ms starts a timer that keeps scrolling while the
 * speed decays. Nearly every change ends in a tiny Invalidate, because OnPaint always redraws the
 * whole control.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Drawing.Design;

using BradaTia.Resources;

namespace BradaTia.Windows.Forms
{
    /// <summary>
    /// 테이블 UI
    /// </summary>
    public class ucTable : ucBaseControl
    {
        /// <summary>
        /// One slot per grid position, indexed [row, column] from zero; after MergeUnits every slot
        /// of a block refers to the same unit, and only the slot where unit.Line == i + 1 and
        /// unit.Column == j + 1 is treated as that unit's origin by the loops below.
        /// </summary>
        private TableUnit[,] TableUnitCollection;
        private bool isMouseDown;
        /// <summary>
        /// Y of the last mouse position seen during a drag; OnMouseMove measures each step from
        /// here.
        /// </summary>
        private int yMouse;
        private int yMouseMoved;
        /// <summary>
        /// Signed sum of vertical drag steps since the last press; a drag that returns to its start
        /// sums to zero, and OnClick then still treats it as a click.
        /// </summary>
        private int totalMouseMoved;
        /// <summary>
        /// Point of the last press; OnClick hit-tests this point, not the release point.
        /// </summary>
        private Point mouseLocation;

        /// <summary>
        /// While true, OnResize copies the control size into tableWidth/tableHeight; the
        /// TableHeight setter turns the height flag off for good, and no member clears the width
        /// flag.
        /// </summary>
        private bool isTableWidthAutoScale;
        private bool isTableHeightAutoScale;

        // 관성 효과를 위한 속성들
        private DateTime mouseDownTime;
        /// <summary>
        /// Speed in pixels per millisecond, positive when scrolling down; timer_Tick multiplies it
        /// by 100 to get pixels per 100 ms tick.
        /// </summary>
        private float mouseMoveSpeed;
        /// <summary>
        /// Per-tick decay step computed on release as |speed| / 370 and divided by timerCount each
        /// tick.
        /// </summary>
        private float acceleration;
        private Timer timer;
        /// <summary>
        /// Tick counter starting at 1, used as the divisor of the decay so each later tick slows
        /// the scroll less.
        /// </summary>
        private int timerCount;
        public delegate void UnitClickEventHandler(object sender, TableUnit unit);

        /// <summary>
        /// Backing delegate for UnitClick; OnMouseDown skips hit-testing and the press highlight
        /// when it is null.
        /// </summary>
        private UnitClickEventHandler s;

        //custom event
        public event UnitClickEventHandler UnitClick
        {
            add
            {
                // The lock serialises add and remove on this instance so two threads cannot lose a
                // subscription while combining the delegate.
                lock (this)
                {
                    this.s += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.s -= value;
                }
            }
        }

        private int line;
        private int column;
        private int tableWidth;
        private int tableHeight;
        /// <summary>
        /// Vertical offset added to every cell's Y when drawing and hit-testing; 0 shows the first
        /// row, and a value between Height - tableHeight and 0 is the scrolled range once clamped.
        /// </summary>
        private int topLocation;
        private bool isSlipped;
        private Color borderColor;
        /// <summary>
        /// Default click flag copied into each new unit by Initialize and pushed to all units by
        /// the HasClickAction setter.
        /// </summary>
        private bool hasClickAction;
        /// <summary>
        /// Inner padding in pixels between a cell border and its text, applied in OnPaint on each
        /// side.
        /// </summary>
        private int unitMargin;

        /// <summary>
        /// Colour of the pressed unit before the press highlight, restored in OnMouseUp.
        /// </summary>
        Color backColorOnMouseDown;
        /// <summary>
        /// Unit highlighted by the last press, or null; OnMouseUp uses it to restore the colour.
        /// </summary>
        TableUnit unitOnMouseDown;

        private ContentAlignment alignment = ContentAlignment.TopCenter;

        /// <summary>
        /// 테이블 UI를 생성하는 생성자
        /// </summary>
        public ucTable()
        {
            this.line = 1;
            this.column = 1;
            this.isMouseDown = false;
            this.yMouse = 0;
            this.topLocation = 0;
            this.yMouseMoved = 0;
            // Width and Height are whatever the base control reports at this point; OnResize
            // replaces them later while the auto-scale flags are set.
            this.tableWidth = Width;
            this.tableHeight = Height;

            this.isTableWidthAutoScale = true;
            this.isTableHeightAutoScale = true;
            this.isSlipped = false;
            this.hasClickAction = true;

            this.unitMargin = 0;

            this.mouseMoveSpeed = 0;      // 초기 이동 속도
            this.acceleration = 0;   // 마찰력이나 감속 계수

            // A Windows Forms timer ticks on the UI thread, so timer_Tick can change topLocation
            // and invalidate without marshalling.
            this.timer = new Timer();
            this.timer.Interval = 100; // 100ms 간격으로 이동 업데이트
            this.timer.Tick += new EventHandler(timer_Tick);
            
            // Builds the initial 1 x 1 grid so TableUnitCollection is never null after
            // construction.
            Initialize();
        }

        /// <summary>
        /// Replaces every cell with a fresh unit laid out on an even grid, so all texts, images,
        /// per-cell colours and merges are lost; Line, Column and DisassembleUnits all go through
        /// here.
        /// </summary>
        private void Initialize()
        {
            this.TableUnitCollection = new TableUnit[this.line, this.column];

            // Integer division leaves a remainder that the last row and column absorb below; e.g.
            // width 100 with 3 columns gives 33-pixel cells at x = 0, 33 and 66.
            int widthUnit = this.tableWidth / this.column;
            int heightUnit = this.tableHeight / this.line;

            for (int i = 0; i < this.line; i++)
            {
                for (int j = 0; j < this.column; j++)
                {
                    TableUnit tu = new TableUnit();
                    tu.Location = new Point(j * widthUnit, i * heightUnit);

                    int w = widthUnit;
                    int h = heightUnit;

                    if (i == line - 1)
                    {
                        // Last row takes the leftover height minus one pixel; height 50 with 3
                        // rows gives heightUnit 16, and row 3 at y = 32 gets 50 - 32 - 1 = 17.
                        h = tableHeight - i * heightUnit - 1;
                    }
                    if (j == column - 1)
                    {
                        // Same rule for the last column: width 100 with 3 columns gives the third
                        // cell 100 - 66 - 1 = 33 pixels.
                        w = tableWidth - j * widthUnit - 1;
                    }

                    tu.Size = new Size(w, h);
                    tu.Font = this.Font;
                    tu.BackColor = this.BackColor;
                    tu.ForeColor = this.ForeColor;
                    tu.BorderColor = this.borderColor;

                    tu.Alignment = this.alignment;
                    tu.HasClickAction = this.hasClickAction;
                    // Line and Column are 1-based and equal the slot position plus one, which
                    // marks every fresh unit as its own origin.
                    tu.Line = i + 1;
                    tu.Column = j + 1;
                    // A span of 1 x 1 means unmerged; MergeUnits enlarges these counts on the
                    // block's origin unit.
                    tu.LineCount = 1;
                    tu.ColumnCount = 1;

                    this.TableUnitCollection[i, j] = tu;
                }
            }

            // Any invalidation triggers OnPaint, which draws the whole control through its own
            // Graphics, so a 1 x 1 region is enough to refresh everything.
            this.Invalidate(new Rectangle(0, 0, 1, 1));
        }

        /// <summary>
        /// 테이블의 행 갯수
        /// </summary>
        [DefaultValue(1)]
        public int Line
        {
            get { return this.line; }
            set 
            {
                // Zero or negative counts are ignored; a valid value rebuilds the grid and
                // discards all cell contents and merges.
                if (value > 0)
                {
                    this.line = value;
                    this.Initialize();
                }
            }
        }

        /// <summary>
        /// 테이블의 열 갯수
        /// </summary>
        [DefaultValue(1)]
        public int Column
        {
            get { return this.column; }
            set 
            {
                if (value > 0)
                {
                    this.column = value;
                    this.Initialize();
                }
            }
        }

        /// <summary>
        /// 테이블 전체 폭
        /// </summary>
        public int TableWidth
        {
            // Read-only; width follows the control size through OnResize.
            get { return this.tableWidth; }
        }

        /// <summary>
        /// 테이블 전체 높이
        /// </summary>
        public int TableHeight
        {
            get { return this.tableHeight; }
            set 
            {
                // Only a changed value re-lays out the cells, but any assignment, even of the
                // current value, stops OnResize from overriding the height afterwards.
                if (value != this.tableHeight)
                {
                    this.tableHeight = value;
                    this.ResizeTable();
                }
                this.isTableHeightAutoScale = false;
            }
        }

        /// <summary>
        /// 테이블 첫번째 열의 시작 위치
        /// </summary>
        public int TopLocation
        {
            get { return this.topLocation; }
            set 
            {
                // The new value is stored first and then clamped; e.g. with Height 100 and
                // tableHeight 200, 30 becomes 0 and -150 becomes 100 - 200 = -100.
                if (value != this.topLocation)
                {
                    this.topLocation = value;

                    // When the table is shorter than the control there is nothing to scroll, so
                    // the offset is forced to 0.
                    if (this.topLocation > 0 || this.tableHeight < this.Height)
                    {
                        this.topLocation = 0;
                    }
                    else if (this.topLocation + this.tableHeight < this.Height)
                    {
                        this.topLocation = this.Height - this.tableHeight;
                    }

                    this.Invalidate(new Rectangle(0, 0, 1, 1));
                }
            }
        }

        /// <summary>
        /// 테이블 맨 위쪽 줄의 번호. 1부터 시작
        /// </summary>
        public int TopLine
        {
            get 
            {
                // Converts the pixel offset into a 1-based row; integer division truncates toward
                // zero, so topLocation -40 with 10 rows over 200 pixels gives 1 - (-400 / 200) =
                // 3.
                int topLine = 1 - this.topLocation * this.line / this.tableHeight;
                if (topLine < 1)
                {
                    topLine = 1;
                }

                return topLine;
            }
            set 
            {
                // Inverse of the getter: row 3 with 10 rows over 200 pixels gives (1 - 3) * 200 /
                // 10 = -40, which TopLocation then clamps.
                this.TopLocation = (1 - value) * tableHeight / this.line;
            }
        }

        /// <summary>
        /// 테이블 하단 아래쪽 줄의 번호. 1부터 시작
        /// </summary>
        public int BottomLine
        {
            get
            {
                // Rounds up so a partly visible row counts; Height 100 and topLocation -40 with 10
                // rows over 200 pixels give ceil(140 * 10 / 200) = 7, capped at line.
                int bottomLine = (int)Math.Ceiling((float)(this.Height - this.topLocation) * this.line / this.tableHeight);

                if (bottomLine > this.line)
                {
                    bottomLine = this.line;
                }

                return bottomLine;
            }
            set 
            {
                // Places row value at the bottom edge; row 7 in the same example gives 100 - 7 *
                // 200 / 10 = -40.
                this.TopLocation = this.Height - value * this.tableHeight / this.line;
            }
        }

        /// <summary>
        /// 테이블을 미끄럼틀 모드로 설정
        /// </summary>
        [DefaultValue(false)]
        public bool IsSlipped
        {
            get { return this.isSlipped; }
            // Only enables drag scrolling and inertia; when false OnMouseMove does nothing and
            // OnClick fires whatever the mouse did.
            set { this.isSlipped = value; }
        }

        /// <summary>
        /// 테이블 처음을 폰트의 배경색
        /// </summary>
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;

                // Overwrites every slot, including per-cell colours set by SetUnitBackColor;
                // merged units are written once per slot, with the same result.
                for (int i = 0; i < this.line; i++)
                {
                    for (int j = 0; j < this.column; j++)
                    {
                        this.TableUnitCollection[i, j].BackColor = value;
                    }
                }

                this.Invalidate(new Rectangle(0, 0, 1, 1));
            }
        }

        /// <summary>
        /// 테이블 처음을 폰트의 문자색
        /// </summary>
        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;

                for (int i = 0; i < this.line; i++)
                {
                    for (int j = 0; j < this.column; j++)
                    {
                        this.TableUnitCollection[i, j].ForeColor = value;
                    }
                }

                this.Invalidate(new Rectangle(0, 0, 1, 1));
            }
        }

        /// <summary>
        /// 테이블의 전체 경계선 색
        /// </summary>
        public Color BorderColor
        {
            get
            {
                return this.borderColor;
            }
            set
            {
                this.borderColor = value;

                for (int i = 0; i < this.line; i++)
                {
                    for (int j = 0; j < this.column; j++)
                    {
                        this.TableUnitCollection[i, j].BorderColor = value;
                    }
                }

                this.Invalidate(new Rectangle(0, 0, 1, 1));
            }
        }

        /// <summary>
        /// 테이블의 전체 폰트
        /// </summary>
        public override Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                base.Font = value;

                for (int i = 0; i < this.line; i++)
                {
                    for (int j = 0; j < this.column; j++)
                    {
                        this.TableUnitCollection[i, j].Font = value;
                    }
                }

                this.Invalidate(new Rectangle(0, 0, 1, 1));
            }
        }

        /// <summary>
        /// 테이블 단위의 전체 정렬 방식
        /// </summary>
        [DefaultValue(ContentAlignment.TopCenter)]
        public ContentAlignment Alignment
        {
            get
            {
                return this.alignment;
            }
            set
            {
                this.alignment = value;

                for (int i = 0; i < this.line; i++)
                {
                    for (int j = 0; j < this.column; j++)
                    {
                        this.TableUnitCollection[i, j].Alignment = value;
                    }
                }

                this.Invalidate(new Rectangle(0, 0, 1, 1));
            }
        }

        /// <summary>
        /// 테이블에 클릭 이벤트를 일으킬지 여부
        /// </summary>
        [DefaultValue(true)]
        public bool HasClickAction
        {
            get
            {
                return this.hasClickAction;
            }
            set
            {
                this.hasClickAction = value;

                // No invalidation, since this flag changes click behaviour and not appearance.
                for (int i = 0; i < this.line; i++)
                {
                    for (int j = 0; j < this.column; j++)
                    {
                        this.TableUnitCollection[i, j].HasClickAction = value;
                    }
                }
            }
        }

        /// <summary>
        /// 텍스트와 유닛 경계선과의 거리
        /// </summary>
        [DefaultValue(0)]
        public int UnitMargin
        {
            get { return this.unitMargin; }
            // No invalidation; the new margin shows at the next repaint.
            set { this.unitMargin = value; }
        }

        /// <summary>
        /// OnMouseDown
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (this.Enabled)
            {
                if (this.isSlipped)
                {
                    // Start time of the gesture; OnMouseUp uses it to decide between a flick and a
                    // slow drag.
                    this.mouseDownTime = DateTime.Now;
                    this.mouseMoveSpeed = 0;
                }

                this.mouseLocation = new Point(e.X, e.Y);
                this.yMouse = e.Y;
                this.isMouseDown = true;
                // Reset so a press without movement counts as a click in OnClick.
                this.totalMouseMoved = 0;

                // The press highlight is shown only when a UnitClick handler is attached.
                if (this.s != null)
                {
                    this.unitOnMouseDown = null;

                    // Rows from the first to BottomLine are tested, and rectangles are
                    // shifted by topLocation so they match the scrolled screen position.
                    for (int i = 0; i < this.BottomLine; i++)
                    {
                        for (int j = 0; j < this.column; j++)
                        {
                            // Only origin slots are hit-tested, so a merged block is tested once
                            // with its full size.
                            if (i + 1 == this.TableUnitCollection[i, j].Line && j + 1 == this.TableUnitCollection[i, j].Column)
                            {
                                Rectangle re = new Rectangle(this.TableUnitCollection[i, j].Location.X, this.TableUnitCollection[i, j].Location.Y + this.topLocation,
                                    this.TableUnitCollection[i, j].Size.Width, this.TableUnitCollection[i, j].Size.Height);

                                if (re.Contains(this.mouseLocation.X, this.mouseLocation.Y))
                                {
                                    if (this.TableUnitCollection[i, j].HasClickAction && !this.TableUnitCollection[i, j].MouseDownEffectDisable)
                                    {
                                        this.backColorOnMouseDown = this.TableUnitCollection[i, j].BackColor;
                                        this.unitOnMouseDown = this.TableUnitCollection[i, j];
                                        // Highlight is the per-channel midpoint of text and
                                        // background colour; white text on black gives (127, 127,
                                        // 127), and FromArgb with three arguments makes it opaque.
                                        this.TableUnitCollection[i, j].BackColor = Color.FromArgb((this.unitOnMouseDown.ForeColor.R + this.backColorOnMouseDown.R) / 2,
                                            (this.unitOnMouseDown.ForeColor.G + this.backColorOnMouseDown.G) / 2,
                                            (this.unitOnMouseDown.ForeColor.B + this.backColorOnMouseDown.B) / 2);
                                        this.Invalidate(re);
                                    }
                                    // The first containing unit ends the search whether or not it
                                    // was highlighted.
                                    return;
                                }

                                // Skips the other slots covered by a merged unit on this row.
                                j += this.TableUnitCollection[i, j].ColumnCount - 1;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// OnMouseUp
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (this.Enabled)
            {
                // Ends the drag so OnMouseMove stops scrolling.
                this.isMouseDown = false;

                if (this.isSlipped)
                {
                    // 마우스 버튼을 뗄 때 이동 속도를 계산
                    TimeSpan mouseMoveTime = DateTime.Now - this.mouseDownTime;
                    // Releases within 500 ms of the press count as a flick; slower drags stop
                    // where they are.
                    if (mouseMoveTime.TotalMilliseconds < 500)
                    {
                        // Average drag speed in pixels per millisecond, scaled by 3; dragging -120
                        // pixels in 200 ms gives -120 / 200 * 3 = -1.8.
                        this.mouseMoveSpeed = (float)((float)this.totalMouseMoved / mouseMoveTime.TotalMilliseconds) * 3f;
                        // Decay step from the example: 1.8 / 370 ≈ 0.00486, so timer_Tick adds
                        // about 0.486 toward zero on the first tick, then half that, and so on;
                        // the speed reaches zero after about 23 ticks unless an edge stops it
                        // first.
                        this.acceleration = Math.Abs(this.mouseMoveSpeed / 370f);
                        this.timerCount = 1;
                        // A zero speed leaves the started timer running with nothing to do,
                        // because timer_Tick acts only on a non-zero speed.
                        this.timer.Enabled = true; // 타이머 시작
                    }
                    else
                    {
                        this.mouseMoveSpeed = 0;
                        this.acceleration = 0;
                    }

                    // OnMouseMove does not clamp, so the offset is brought back into range here,
                    // with the same rule as TopLocation.
                    if (this.topLocation > 0 || this.tableHeight < this.Height)
                    {
                        this.topLocation = 0;
                    }
                    else if (this.topLocation + this.tableHeight < this.Height)
                    {
                        this.topLocation = this.Height - this.tableHeight;
                    }
                }

                // Restores the pressed unit's colour, using topLocation after the clamp above to
                // find its screen rectangle.
                if (this.unitOnMouseDown != null)
                {
                    this.unitOnMouseDown.BackColor = backColorOnMouseDown;
                    this.Invalidate(new Rectangle(this.unitOnMouseDown.Location.X, this.unitOnMouseDown.Location.Y + this.topLocation,
                              this.unitOnMouseDown.Size.Width, this.unitOnMouseDown.Size.Height));
                }
            }
        }

        /// <summary>
        /// OnMouseMove
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (this.isMouseDown && this.isSlipped)
            {
                // Step since the last move event; downward movement is positive and moves the
                // table down.
                yMouseMoved = e.Y - yMouse;
                this.totalMouseMoved += yMouseMoved;
                
                if (yMouseMoved != 0)
                {
                    yMouse = e.Y;
                    // The offset is moved without clamping while dragging, so the table can be
                    // pulled past its ends until release.
                    this.topLocation += yMouseMoved;

                    // The region size does not matter, since OnPaint redraws the whole control.
                    this.Invalidate(new Rectangle(0, 0, 10, 10));
                }
            }
        }

        /// <summary>
        /// OnClick
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClick(EventArgs e)
        {
            // In slip mode a press counts as a click only if the drag sum is zero.
            if (!this.Enabled == false && (!this.isSlipped || (this.isSlipped && this.totalMouseMoved == 0)))
            {
                for (int i = 0; i < this.BottomLine; i++)
                {
                    for (int j = 0; j < this.column; j++)
                    {
                        if (i + 1 == this.TableUnitCollection[i, j].Line && j + 1 == this.TableUnitCollection[i, j].Column)
                        {
                            Rectangle re = new Rectangle(this.TableUnitCollection[i, j].Location.X, this.TableUnitCollection[i, j].Location.Y + this.topLocation,
                                this.TableUnitCollection[i, j].Size.Width, this.TableUnitCollection[i, j].Size.Height);

                            // Hit-tests the press location stored by OnMouseDown with the current
                            // scroll offset; HasClickAction is not checked here.
                            if (re.Contains(this.mouseLocation.X, this.mouseLocation.Y))
                            {
                                // The beep is called before the handler runs.
                                ApplicationEx.TouchingBeep();
                                if (this.s != null)
                                {
                                    // Handlers receive the unit object itself, so for a merged
                                    // block it is the block's shared origin unit.
                                    this.s(this, this.TableUnitCollection[i, j]);
                                }
                                // base.OnClick raises the standard Click event only when a unit
                                // was hit.
                                base.OnClick(e);
                                return;
                            }

                            // Skips the remaining slots of a merged unit on this row.
                            j += this.TableUnitCollection[i, j].ColumnCount - 1;
                        }
                    }
                }
            }
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            if (this.mouseMoveSpeed != 0)
            {
                // Speed is per millisecond and ticks are 100 ms apart, so -1.8 moves the table 180
                // pixels up on this tick.
                this.topLocation += (int)(this.mouseMoveSpeed * 100);
                // Reaching either end stops the inertia at once and clamps the offset to the range
                // used by TopLocation.
                if (this.topLocation > 0 || this.tableHeight < this.Height)
                {
                    this.topLocation = 0;
                    this.mouseMoveSpeed = 0;
                    timer.Enabled = false;
                }
                else if ((this.topLocation + this.tableHeight) < this.Height)
                {
                    this.topLocation = this.Height - this.tableHeight;
                    this.mouseMoveSpeed = 0;
                    timer.Enabled = false;
                }

                if (this.mouseMoveSpeed > 0)
                {
                    // The decay shrinks as timerCount grows, so the slowdown is steep at first and
                    // gentle later; overshooting past zero stops the timer.
                    float subtractSpeed = -acceleration / timerCount;
                    this.mouseMoveSpeed += subtractSpeed * 100;
                    if (this.mouseMoveSpeed < 0)
                    {
                        this.mouseMoveSpeed = 0;
                        timer.Enabled = false;
                    }
                }
                else if (this.mouseMoveSpeed < 0)
                {
                    float subtractSpeed = acceleration / timerCount;
                    this.mouseMoveSpeed += subtractSpeed * 100;
                    if (this.mouseMoveSpeed > 0)
                    {
                        this.mouseMoveSpeed = 0;
                        timer.Enabled = false;
                    }
                }

                // Counted even on ticks that stop the timer; OnMouseUp resets it to 1 on the next
                // flick.
                this.timerCount++;
                Invalidate(new Rectangle(0, 0, 10, 10));
            }
        }

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Stops the timer before disposal so no more ticks reach the control.
            timer.Enabled = false;
            base.Dispose(disposing);
        }

        /// <summary>
        /// 셀에 텍스트를 설정
        /// </summary>
        /// <param name="line">라인</param>
        /// <param name="column">열</param>
        /// <param name="text">텍스트</param>
        public void SetUnitText(int line, int column, string text)
        {
            // Indices are 1-based; out-of-range positions are silently ignored, and any slot
            // inside a merged block writes to the shared unit.
            if (line > 0 && line <= this.line && column > 0 && column <= this.column)
            {
                this.TableUnitCollection[line - 1, column - 1].Text = text;
                this.Invalidate(new Rectangle(0, 0, 1, 1));
            }
        }

        /// <summary>
        /// 셀 내용 가져오기
        /// </summary>
        /// <param name="line">라인</param>
        /// <param name="column">열</param>
        /// <returns>셀 내용</returns>
        public string GetUnitText(int line, int column)
        {
            if (line > 0 && line <= this.line && column > 0 && column <= this.column)
            {
                return this.TableUnitCollection[line - 1, column - 1].Text;
            }
            // Out-of-range positions read as an empty string rather than throwing.
            return string.Empty;
        }

        /// <summary>
        /// 셀의 폰트
        /// </summary>
        /// <param name="line">라인</param>
        /// <param name="column">열</param>
        /// <param name="font">폰트</param>
        public void SetUnitFont(int line, int column, Font font)
        {
            if (line > 0 && line <= this.line && column > 0 && column <= this.column)
            {
                this.TableUnitCollection[line - 1, column - 1].Font = font;
                this.Invalidate(new Rectangle(0, 0, 1, 1));
            }
        }

        /// <summary>
        /// 셀의 배경색
        /// </summary>
        /// <param name="line">라인</param>
        /// <param name="column">열</param>
        /// <param name="backColor">배경색</param>
        public void SetUnitBackColor(int line, int column, Color backColor)
        {
            if (line > 0 && line <= this.line && column > 0 && column <= this.column)
            {
                this.TableUnitCollection[line - 1, column - 1].BackColor = backColor;
                this.Invalidate(new Rectangle(0, 0, 1, 1));
            }
        }

        /// <summary>
        /// 셀의 하단선 색
        /// </summary>
        /// <param name="line">라인</param>
        /// <param name="column">열</param>
        /// <param name="underLineColor">하단선 색</param>
        public void SetUnitUnderLineColor(int line, int column, Color underLineColor)
        {
            if (line > 0 && line <= this.line && column > 0 && column <= this.column)
            {
                this.TableUnitCollection[line - 1, column - 1].UnderLineColor = underLineColor;
                this.Invalidate(new Rectangle(0, 0, 1, 1));
            }
        }

        /// <summary>
        /// 마우스 다운 효과 제거
        /// </summary>
        /// <param name="line">라인</param>
        /// <param name="column">열</param>
        /// <param name="mouseDownEffectDisable">마우스 다운 효과 제거 여부</param>
        public void SetMouseDownEffectDisabled(int line, int column, bool mouseDownEffectDisable)
        {
            if (line > 0 && line <= this.line && column > 0 && column <= this.column)
            {
                // Disables only the press highlight in OnMouseDown; UnitClick still fires for the
                // cell.
                this.TableUnitCollection[line - 1, column - 1].MouseDownEffectDisable = mouseDownEffectDisable;
                this.Invalidate(new Rectangle(0, 0, 1, 1));
            }
        }

        /// <summary>
        /// 셀의 문자색
        /// </summary>
        /// <param name="line">라인</param>
        /// <param name="column">열</param>
        /// <param name="foreColor">문자색</param>
        public void SetUnitForeColor(int line, int column, Color foreColor)
        {
            if (line > 0 && line <= this.line && column > 0 && column <= this.column)
            {
                this.TableUnitCollection[line - 1, column - 1].ForeColor = foreColor;
                this.Invalidate(new Rectangle(0, 0, 1, 1));
            }
        }

        /// <summary>
        /// 셀의 경계선 색
        /// </summary>
        /// <param name="line">라인</param>
        /// <param name="column">열</param>
        /// <param name="borderColor">경계선 색</param>
        public void SetUnitBorderColor(int line, int column, Color borderColor)
        {
            if (line > 0 && line <= this.line && column > 0 && column <= this.column)
            {
                this.TableUnitCollection[line - 1, column - 1].BorderColor = borderColor;
                this.Invalidate(new Rectangle(0, 0, 1, 1));
            }
        }

        /// <summary>
        /// 셀의 경계선 폭
        /// </summary>
        /// <param name="line">라인</param>
        /// <param name="column">열</param>
        /// <param name="borderWidth">경계선 폭</param>
        public void SetUnitBorderWidth(int line, int column, float borderWidth)
        {
            if (line > 0 && line <= this.line && column > 0 && column <= this.column)
            {
                this.TableUnitCollection[line - 1, column - 1].BorderWidth = borderWidth;
                this.Invalidate(new Rectangle(0, 0, 1, 1));
            }
        }

        /// <summary>
        /// 셀의 정렬 방식
        /// </summary>
        /// <param name="line">라인</param>
        /// <param name="column">열</param>
        /// <param name="alignment">정렬 방식</param>
        public void SetUnitAlignment(int line, int column, ContentAlignment alignment)
        {
            if (line > 0 && line <= this.line && column > 0 && column <= this.column)
            {
                this.TableUnitCollection[line - 1, column - 1].Alignment = alignment;
                this.Invalidate(new Rectangle(0, 0, 1, 1));
            }
        }

        /// <summary>
        /// 셀의 배경 이미지
        /// </summary>
        /// <param name="line">라인</param>
        /// <param name="column">열</param>
        /// <param name="image">이미지</param>
        public void SetUnitImage(int line, int column, Image image)
        {
            if (line > 0 && line <= this.line && column > 0 && column <= this.column)
            {
                this.TableUnitCollection[line - 1, column - 1].Image = image;
                this.Invalidate(new Rectangle(0, 0, 1, 1));
            }
        }

        /// <summary>
        /// 셀의 클릭 액션 사용 여부
        /// </summary>
        /// <param name="line">라인</param>
        /// <param name="column">열</param>
        /// <param name="hasClickAction">클릭 액션 사용 여부</param>
        public void SetUnitClickAction(int line, int column, bool hasClickAction)
        {
            if (line > 0 && line <= this.line && column > 0 && column <= this.column)
            {
                // No invalidation, since the flag is not drawn.
                this.TableUnitCollection[line - 1, column - 1].HasClickAction = hasClickAction;
            }
        }

        /// <summary>
        /// 셀의 전부를 초기화
        /// </summary>
        public void ClearUnits()
        {
            for (int i = 0; i < this.line; i++)
            {
                for (int j = 0; j < this.column; j++)
                {
                    // Only origin units are cleared; colours, fonts and merges stay as they are.
                    if (i + 1 == this.TableUnitCollection[i, j].Line && j + 1 == this.TableUnitCollection[i, j].Column)
                    {
                        this.TableUnitCollection[i, j].Text = "";
                        this.TableUnitCollection[i, j].Image = null;
                    }
                }
            }

            this.Invalidate(new Rectangle(0, 0, 1, 1));
        }

        /// <summary>
        /// 병합한 셀을 모두 분리
        /// </summary>
        public void DisassembleUnits()
        {
            // Initialize rebuilds all units, so this also clears texts, images and per-cell
            // styling.
            this.Initialize();
        }

        /// <summary>
        /// 셀 병합
        /// </summary>
        /// <param name="startLine">시작 라인</param>
        /// <param name="startColumn">시작 열</param>
        /// <param name="endLine">끝 라인</param>
        /// <param name="endColumn">끝 열</param>
        public void MergeUnits(int startLine, int startColumn, int endLine, int endColumn)
        {
            if (startLine > 0 && startLine <= this.line && startColumn > 0 && startColumn <= this.column &&
                endLine > 0 && endLine <= this.line && endColumn > 0 && endColumn <= this.column)
            {
                // Corners may be given in any order; they are swapped into top-left and
                // bottom-right.
                if(startLine > endLine)
                {
                    int i = startLine;
                    startLine = endLine;
                    endLine = i;
                }

                if(startColumn > endColumn)
                {
                    int j = startColumn;
                    startColumn = endColumn;
                    endColumn = j;
                }

                // The top-left unit becomes the block; merging rows 2-3 and columns 2-4 gives it
                // LineCount 2 and ColumnCount 3.
                TableUnit tu = TableUnitCollection[startLine - 1, startColumn - 1];
                tu.Line = startLine;
                tu.Column = startColumn;
                tu.LineCount = endLine - startLine + 1;
                tu.ColumnCount = endColumn - startColumn + 1;

                int w = 0;
                int h = 0;

                // The block's size is the sum of the current slot sizes down its first column and
                // along its first row.
                for (int i = startLine - 1; i < endLine; i++)
                {
                    h += this.TableUnitCollection[i, startColumn - 1].Size.Height;
                }

                for (int j = startColumn - 1; j < endColumn; j++)
                {
                    w += this.TableUnitCollection[startLine - 1, j].Size.Width;
                }

                tu.Size = new Size(w, h);
                
                // Every slot in the block now refers to the origin unit, which makes the loops
                // skip the others as non-origin slots.
                for (int i = startLine - 1; i < endLine; i++)
                {
                    for (int j = startColumn - 1; j < endColumn; j++)
                    {
                        this.TableUnitCollection[i, j] = tu;
                    }
                }

                this.Invalidate(new Rectangle(0, 0, 1, 1));
            }
        }

        /// <summary>
        /// Returns the first origin unit at or after the start cell, reading row by row, whose text
        /// contains the search string, or null when none does or the start is out of range.
        /// </summary>
        public TableUnit Find(int startLine, int startColumn, string text)
        {
            if (startLine > 0 && startLine <= this.line && startColumn > 0 && startColumn <= this.column)
            {
                int row = startLine - 1;
                // The start row is searched only from the start column rightward; a merged unit
                // whose origin lies in an earlier row fails the origin test and is skipped.
                for (int j = startColumn - 1; j < this.column; j++)
                {
                    if (row + 1 == this.TableUnitCollection[row, j].Line && j + 1 == this.TableUnitCollection[row, j].Column)
                    {
                        // string.IndexOf(string) is a culture-sensitive substring search, and an
                        // empty search string matches any text at index 0.
                        if (this.TableUnitCollection[row, j].Text.IndexOf(text) != -1)
                        {
                            return this.TableUnitCollection[row, j];
                        }
                    }
                }

                // Later rows are searched from their first column.
                for (int i = startLine; i < this.line; i++)
                {
                    for (int j = 0; j < this.column; j++)
                    {
                        if (i + 1 == this.TableUnitCollection[i, j].Line && j + 1 == this.TableUnitCollection[i, j].Column)
                        {
                            if (this.TableUnitCollection[i, j].Text.IndexOf(text) != -1)
                            {
                                return this.TableUnitCollection[i, j];
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// OnResize
        /// </summary>
        /// <param name="e"></param>
        protected override void OnResize(EventArgs e)
        {
            // The table size follows the control unless TableHeight was set explicitly.
            if (this.isTableWidthAutoScale)
            {
                this.tableWidth = Width;
            }
            if (this.isTableHeightAutoScale)
            {
                this.tableHeight = Height;
            }

            ResizeTable();
        }

        /// <summary>
        /// Recomputes the location and size of every origin unit from the current table size and
        /// each unit's span, keeping merges intact.
        /// </summary>
        private void ResizeTable()
        {
            int widthUnit = this.tableWidth / this.column;
            int heightUnit = this.tableHeight / this.line;

            for (int i = 0; i < this.line; i++)
            {
                for (int j = 0; j < this.column; j++)
                {
                    if (i + 1 == TableUnitCollection[i, j].Line && j + 1 == TableUnitCollection[i, j].Column)
                    {
                        // A unit spanning n cells gets n times the base cell size.
                        int w = widthUnit * TableUnitCollection[i, j].ColumnCount;
                        int h = heightUnit * TableUnitCollection[i, j].LineCount;
                        if (TableUnitCollection[i, j].Line + TableUnitCollection[i, j].LineCount - 1 == line)
                        {
                            // A unit ending on the last row absorbs the remainder; height 50 with
                            // 3 rows gives heightUnit 16, and a unit from row 2 spanning 2 rows
                            // gets 16 * 1 + 50 - 32 - 1 = 33.
                            h = heightUnit * (TableUnitCollection[i, j].LineCount - 1) + tableHeight - (line - 1) * heightUnit - 1;
                        }
                        if (TableUnitCollection[i, j].Column + TableUnitCollection[i, j].ColumnCount - 1 == column)
                        {
                            w = widthUnit * (TableUnitCollection[i, j].ColumnCount - 1) + tableWidth - (column - 1) * widthUnit - 1;
                        }

                        TableUnitCollection[i, j].Size = new Size(w, h);
                        // Location comes from the origin slot's indices, so merged units stay
                        // anchored at their top-left cell.
                        TableUnitCollection[i, j].Location = new Point(j * widthUnit, i * heightUnit);
                    }
                }
            }

            this.Invalidate(new Rectangle(0, 0, 1, 1));
        }

        /// <summary>
        /// OnPaint
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Everything is drawn into an off-screen bitmap first and copied to the control in one
            // step, so partly drawn cells are not seen.
            using (Bitmap bi = new Bitmap(this.Width, this.Height))
            {
                using (Graphics gr = Graphics.FromImage(bi))
                {
                    // Rows past BottomLine cannot be visible and are not visited; rows above the
                    // view are visited and dropped by the check below.
                    for (int i = 0; i < this.BottomLine; i++)
                    {
                        for (int j = 0; j < this.column; j++)
                        {
                            if (i + 1 == this.TableUnitCollection[i, j].Line && j + 1 == this.TableUnitCollection[i, j].Column)
                            {
                                TableUnit tu = this.TableUnitCollection[i, j];

                                // Skips units lying entirely above or below the visible area after
                                // applying the scroll offset.
                                if(this.topLocation + tu.Location.Y + tu.Size.Height < 0 || this.topLocation + tu.Location.Y > this.Height)
                                {
                                    continue;
                                }

                                Point pointLocation = new Point(tu.Location.X, tu.Location.Y + this.topLocation);

                                gr.FillRectangle(new SolidBrush(tu.BackColor),
                                    new Rectangle(pointLocation.X, pointLocation.Y, tu.Size.Width, tu.Size.Height));
                                // Color.Empty turns off the border; the underline below follows
                                // the same rule and uses the border width.
                                if (tu.BorderColor != Color.Empty)
                                    gr.DrawRectangle(new Pen(tu.BorderColor, tu.BorderWidth),
                                        new Rectangle(pointLocation.X, pointLocation.Y, tu.Size.Width, tu.Size.Height));
                                if (tu.UnderLineColor != Color.Empty)
                                    gr.DrawLine(new Pen(tu.UnderLineColor, tu.BorderWidth),
                                        pointLocation.X, pointLocation.Y + tu.Size.Height - 1, tu.Location.X + tu.Size.Width, pointLocation.Y + tu.Size.Height - 1);

                                // The image is stretched to fill the cell inset by one pixel on
                                // each side.
                                if (tu.Image != null)
                                {
                                    gr.DrawImage(tu.Image, new Rectangle(pointLocation.X + 1, pointLocation.Y + 1, 
                                        tu.Size.Width - 2, tu.Size.Height - 2),
                                        new Rectangle(0, 0, tu.Image.Width, tu.Image.Height), GraphicsUnit.Pixel);
                                }

                                string text = tu.Text;
                                if (!string.IsNullOrEmpty(text))
                                {
                                    // Measured on one line with the paint Graphics, so the width
                                    // here is the unwrapped width of the text.
                                    SizeF stringSize = e.Graphics.MeasureString(text, tu.Font);

                                    // Estimates the wrapped line count from the inner width; text
                                    // 150 pixels wide in a 62-pixel cell with margin 4 gives
                                    // ceil(150 / 52) = 3.
                                    int lineCount = (int)Math.Ceiling(stringSize.Width / (tu.Size.Width - 2 * (1 + this.unitMargin)));

                                    // Centres the estimated text block vertically; when the text
                                    // is taller than the cell it is clamped to start at the cell's
                                    // top edge.
                                    float topMargin = (float)pointLocation.Y + (float)(tu.Size.Height - stringSize.Height * lineCount) / 2;
                                    if (topMargin < pointLocation.Y)
                                    {
                                        topMargin = pointLocation.Y;
                                    }

                                    // Text with spaces or hyphens is left to DrawString, which
                                    // wraps at those breaks inside the layout rectangle; other
                                    // multi-line text goes through Formatter.AutoNewline with the
                                    // inner width, and its result is drawn instead.
                                    if (lineCount > 1 && text.IndexOf(' ') == -1 && text.IndexOf('-') == -1)
                                    {
                                        text = BradaTia.Text.Formatter.AutoNewline(text, tu.Font, tu.Size.Width - 2 * (1 + this.unitMargin));
                                    }

                                    // Only the horizontal part of the alignment is used: TopLeft
                                    // maps to Near, TopCenter to Center, and any other value to
                                    // Far.
                                    StringFormat format = new StringFormat();
                                    if (tu.Alignment == ContentAlignment.TopLeft)
                                    {
                                        format.Alignment = StringAlignment.Near;
                                    }
                                    else if (tu.Alignment == ContentAlignment.TopCenter)
                                    {
                                        format.Alignment = StringAlignment.Center;
                                    }
                                    else
                                    {
                                        format.Alignment = StringAlignment.Far;
                                    }

                                    // The layout rectangle is inset by one border pixel plus the
                                    // margin on each side and runs from topMargin down to the
                                    // cell's bottom edge.
                                    RectangleF rect = new RectangleF(pointLocation.X + 1 + this.unitMargin, topMargin,
                                        tu.Size.Width - 2 * (1 + this.unitMargin), tu.Size.Height + pointLocation.Y - topMargin);

                                    gr.DrawString(text, tu.Font, new SolidBrush(tu.ForeColor), rect, format);
                                }

                                // Skips the slots covered by this merged unit on the current row.
                                j += this.TableUnitCollection[i, j].ColumnCount - 1;
                            }
                        }
                    }

                    // The bitmap is copied through a Graphics made for the whole control rather
                    // than e.Graphics, so the entire surface is repainted whatever region was
                    // invalidated.
                    using (Graphics grCreate = this.CreateGraphics())
                    {
                        grCreate.DrawImage(bi, 0, 0);
                    }
                }
            }
        }
    }
}
