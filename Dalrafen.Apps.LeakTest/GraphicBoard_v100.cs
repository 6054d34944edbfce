/*
 * A Windows Forms control that plots a growing series of float samples as a polyline over a
 * labelled grid, with drag-to-pan and a collapsible toolbar of zoom and auto-scale buttons.
 * Callers add data through DrawPoint, which updates the running point bounds, may stretch the Y
 * window and slides the X window to keep the newest point in view. The visible window is the
 * shared state xMin..xMax and yMin..yMax. The toolbar handlers, the mouse handlers and DrawPoint
 * change it and then invalidate, so that OnPaint maps it onto drawRegion. Layout recomputes
 * drawRegion and the toolbar geometry at construction and on each resize.
 */
using System; 
using System.Collections.Generic; 
using System.ComponentModel; 
using System.Drawing; 
using System.Windows.Forms; 

namespace Dalrafen.Apps.LeakTest
{
	/// <summary>
	/// Holds one X/Y pair of any type; the board keeps its samples as NumericPoint&lt;float&gt; in
	/// the order they were added.
	/// </summary>
	public class NumericPoint<Type>
	{
		private Type xValue;
		private Type yValue;
		public NumericPoint(Type x, Type y)
		{
			xValue = x;
			yValue = y;
		}
		public Type X
		{
			get { return xValue; }
			set { xValue = value; }
		}
		public Type Y
		{
			get { return yValue; }
			set { yValue = value; }
		}
	}
	
	public class GraphicBoard : UserControl 
	{ 
		//采样点 
		private List<NumericPoint<float>> drawPoints; 
		//绘图区域内点数据的最小值和最大值 
		private float xPointMin, xPointMax; 
		/// <summary>
		/// Running bounds of the samples, re-seeded whenever DrawPoint adds to an empty list; the
		/// auto-scale button pads them to build a new window.
		/// </summary>
		private float yPointMin, yPointMax; 
		//要绘制区域的矩形 
		private Rectangle drawRegion; 
		//鼠标是否是拖拽状态 
		private bool isMouseDown; 
		//鼠标拖拽时的位置 
		private int xMouse, yMouse; 
		//工具栏按钮 
		private BradaTia.Windows.Forms.ucButton toolBarButton; 
		/// <summary>
		/// Panel holding the five zoom and scale buttons, shown or hidden by toolBarButton.
		/// </summary>
		private Panel toolBarPanel; 
		private BradaTia.Windows.Forms.ucButton toolBarXZoomInButton; 
		private BradaTia.Windows.Forms.ucButton toolBarXZoomOutButton; 
		private BradaTia.Windows.Forms.ucButton toolBarYZoomInButton; 
		private BradaTia.Windows.Forms.ucButton toolBarYZoomOutButton; 
		private BradaTia.Windows.Forms.ucButton toolBarAutoScaleButton; 
		//工具栏是否处于展开状态 
		private bool toolBarIsExpanded; 
		//是否是自动缩放状态 
		private bool isAutoScaleState; 
		//大小设置///////////////
		//图表x轴标题
		private string xTitle;
		public string XTitle
		{
			get { return xTitle; }
			set { xTitle = value; }
		}
		//图表y轴标题
		private string yTitle;
		public string YTitle
		{
			get { return yTitle; }
			set { yTitle = value; }
		}
		//绘图区域内坐标x的最小值 
		private float xMin; 
		public float XMin
		{
			get { return xMin; }
			set { xMin = value; }
		}
		//绘图区域内坐标x的最大值 
		private float xMax; 
		public float XMax
		{
			get { return xMax; }
			set { xMax = value; }
		}
		//绘图区域内坐标y的最小值 
		private float yMin; 
		public float YMin
		{
			get { return yMin; }
			set { yMin = value; }
		}
		//绘图区域内坐标y的最大值 
		private float yMax; 
		public float YMax
		{
			get { return yMax; }
			set { yMax = value; }
		}
		//绘图区域内坐标的水平边距 
		private int xMargin; 
		public int XMargin
		{
			get { return xMargin; }
			set 
			{
				// Values that would leave no drawing width are silently ignored: at Width 460 the
				// limit is 460/2-1 = 229, so 229 and above keep the old margin.
				if (value < this.Width / 2 - 1)
				{
					xMargin = value;
				}
			}
		}
		//绘图区域内坐标的垂直边距 
		private int yMargin; 
		public int YMargin
		{
			get { return yMargin; }
			set 
			{
				// Same rule vertically: at Height 273 any value from 135 up is ignored.
				if (value < this.Height / 2 - 1)
				{
					yMargin = value;
				}
			}
		}
		//网格的宽度 
		private int gridWidth; 
		/// <summary>
		/// Must stay positive, since OnPaint divides the region width by it in integer arithmetic
		/// to count grid lines.
		/// </summary>
		public int GridWidth
		{
			get { return gridWidth; }
			set { gridWidth = value; }
		}
		//网格的高度 
		private int gridHeight; 
		public int GridHeight
		{
			get { return gridHeight; }
			set { gridHeight = value; }
		}
		//绘制网格时的颜色 
		private Color gridColor; 
		public Color GridColor
		{
			get { return gridColor; }
			set { gridColor = value; }
		}
				
		/// <summary>
		/// Filled by InitializeComponent; the constructor reads indices 0 to 4 from it, so
		/// InitializeComponent must run first.
		/// </summary>
		private System.Windows.Forms.ImageList imageList1;
		//构造函数 
		public GraphicBoard() 
		{ 
			//创建工具栏子控件
			toolBarPanel = new Panel();
			// The toolbar controls are created before Layout runs, because Layout sizes and places
			// each of them.
			toolBarButton = new BradaTia.Windows.Forms.ucButton();
			toolBarXZoomInButton = new BradaTia.Windows.Forms.ucButton();
			toolBarXZoomOutButton = new BradaTia.Windows.Forms.ucButton();
			toolBarYZoomInButton = new BradaTia.Windows.Forms.ucButton();
			toolBarYZoomOutButton = new BradaTia.Windows.Forms.ucButton();
			toolBarAutoScaleButton = new BradaTia.Windows.Forms.ucButton();

			//界面编辑器生成的方法，用于初始化容器及其子控件 
			InitializeComponent(); 

			//初始化子控件
			Layout();
			//toolBarButton
			toolBarIsExpanded = false;
			//toolBarPanel
			toolBarPanel.Visible = false;
			// New boards start in auto-scale mode, so DrawPoint stretches the Y window until a Y
			// zoom or a drag turns it off.
			isAutoScaleState = true;

			toolBarButton.BackColor = Color.Black;
			toolBarButton.ForeColor = Color.White;
			toolBarButton.Text = "<<";
			toolBarButton.Click += new EventHandler(toolBarButton_Click);
			this.Controls.Add(toolBarButton);

			this.Controls.Add(toolBarPanel);

			toolBarXZoomInButton.Image = imageList1.Images[1];
			toolBarXZoomInButton.Click += new EventHandler(toolBarXZoomInButton_Click);
			toolBarPanel.Controls.Add(toolBarXZoomInButton);
			toolBarXZoomOutButton.Image = imageList1.Images[2];
			toolBarXZoomOutButton.Click += new EventHandler(toolBarXZoomOutButton_Click);
			toolBarPanel.Controls.Add(toolBarXZoomOutButton);
			toolBarYZoomInButton.Image = imageList1.Images[3];
			toolBarYZoomInButton.Click += new EventHandler(toolBarYZoomInButton_Click);
			toolBarPanel.Controls.Add(toolBarYZoomInButton);
			toolBarYZoomOutButton.Image = imageList1.Images[4];
			toolBarYZoomOutButton.Click += new EventHandler(toolBarYZoomOutButton_Click);
			toolBarPanel.Controls.Add(toolBarYZoomOutButton);
			toolBarAutoScaleButton.Image = imageList1.Images[0];
			toolBarAutoScaleButton.Click += new EventHandler(toolBarAutoScaleButton_Click);
			toolBarPanel.Controls.Add(toolBarAutoScaleButton);

			//下面对自定义的几个字段初始化 
			drawPoints = new List<NumericPoint<float>>(); 
			xPointMin = 0F; 
			xPointMax = 0F; 
			yPointMin = 0F; 
			yPointMax = 0F; 
			xMin = 0F; 
			// Layout ran above while xMargin and yMargin were still zero, so the X window starts
			// as 0 to the full drawing width in pixels, one unit per pixel.
			xMax = drawRegion.Width; 
			yMin = 0F; 
			yMax = 1000F; 
			xMargin = 3; 
			yMargin = 3; 
			gridWidth = 100; 
			gridHeight = 100; 
			gridColor = Color.Blue; 
			isMouseDown = false; 

			//为鼠标事件注册事件处理 
			this.MouseDown += new MouseEventHandler(GraphicBoard_MouseDown); 
			this.MouseUp += new MouseEventHandler(GraphicBoard_MouseUp); 
			this.MouseMove += new MouseEventHandler(GraphicBoard_MouseMove); 
		}


		/// <summary>
		/// Trims 10% of the X range from each side, so 0..100 becomes 10..90; unlike the Y buttons,
		/// it leaves auto-scale on.
		/// </summary>
		void toolBarXZoomInButton_Click(object sender, EventArgs e)
		{
			//水平坐标轴放大
			float d = (xMax - xMin) * 0.1F;
			xMin += d;
			xMax -= d;

			// Invalidating any region raises OnPaint, which redraws the whole control from its own
			// bitmap through CreateGraphics, so a 1x1 rectangle is enough.
			this.Invalidate(new Rectangle(0, 0, 1, 1));
		}
		/// <summary>
		/// Widens each side by an eighth of the range, undoing one zoom-in: 10..90 has range 80,
		/// gains 10 per side and returns to 0..100.
		/// </summary>
		void toolBarXZoomOutButton_Click(object sender, EventArgs e)
		{
			//水平坐标轴缩小
			float d = (xMax - xMin) / 8F;
			xMin -= d;
			xMax += d;

			this.Invalidate(new Rectangle(0, 0, 1, 1));
		}
		/// <summary>
		/// Same 10% trim on Y; auto-scale is switched off so DrawPoint does not stretch the window
		/// back.
		/// </summary>
		void toolBarYZoomInButton_Click(object sender, EventArgs e)
		{
			//取消自动缩放状态
			isAutoScaleState = false;

			//垂直坐标轴放大
			float d = (yMax - yMin) * 0.1F;
			yMin += d;
			yMax -= d;

			this.Invalidate(new Rectangle(0, 0, 1, 1));
		}
		void toolBarYZoomOutButton_Click(object sender, EventArgs e)
		{
			//取消自动缩放状态
			isAutoScaleState = false;

			//垂直坐标轴缩小
			float d = (yMax - yMin) / 8F;
			yMin -= d;
			yMax += d;

			this.Invalidate(new Rectangle(0, 0, 1, 1));
		}
		/// <summary>
		/// Rebuilds the window from the sample bounds; with no samples it only sets the flag.
		/// </summary>
		void toolBarAutoScaleButton_Click(object sender, EventArgs e)
		{
			//自动缩放状态
			isAutoScaleState = true;
			
			if (drawPoints.Count > 0)
			{
				float d = 0;

				//缩放X
				if (xPointMax == xPointMin)
				{
					// A single distinct X value gives zero span, so one unit is added on each side
					// to avoid a zero-width window that OnPaint would divide by.
					xMax = xPointMax + 1;
					xMin = xPointMin - 1;
				}
				else
				{
					// X padding is an eighth of the span while Y padding is half: Y bounds 10..30
					// give d = 10 and a window of 0..40.
					d = (xPointMax - xPointMin) / 8F;
					xMax = xPointMax + d;
					xMin = xPointMin - d;
				}
				
				//缩放Y
				if (yPointMax == yPointMin)
				{
					yMax = yPointMax + 1;
					yMin = yPointMin - 1;
				}
				else
				{
					d = (yPointMax - yPointMin) / 2F;
					yMax = yPointMax + d;
					yMin = yPointMin - d;
				}

				this.Invalidate(new Rectangle(0, 0, 1, 1));
			}
		}
		/// <summary>
		/// Toggles the panel; the button text flips between "&lt;&lt;" and "&gt;&gt;" to match the
		/// state.
		/// </summary>
		void toolBarButton_Click(object sender, EventArgs e)
		{
			if (toolBarIsExpanded == false)
			{
				//展开toolBarPanel
				toolBarPanel.Visible = true;
				toolBarButton.Text = ">>";
				toolBarIsExpanded = true;
			}
			else
			{
				//隐藏toolBarPanel
				toolBarPanel.Visible = false;
				toolBarButton.Text = "<<";
				toolBarIsExpanded = false;
			}

		}

		//MouseDown事件处理方法
		private void GraphicBoard_MouseDown(object sender, MouseEventArgs e) 
		{ 
			//拖动开始 
			this.isMouseDown = true; 
			// Anchor for the drag; MouseMove measures each step from it and then moves it along.
			this.xMouse = e.X; 
			this.yMouse = e.Y; 
		} 
		
		//MouseUp事件处理方法
		private void GraphicBoard_MouseUp(object sender, MouseEventArgs e) 
		{ 
			//拖动结束 
			this.isMouseDown = false; 
		} 
		
		//MoveMove事件处理方法，拖动图表
		private void GraphicBoard_MouseMove(object sender, MouseEventArgs e) 
		{ 
			//执行： 
			//1、拖动开始 
			//2、图表中存在点
			if (this.isMouseDown && drawPoints.Count > 0)
			{ 
				// Pixel movement since the previous event, not since the press, so each move
				// applies only its own increment.
				int xDis = e.X - xMouse; 
				int yDis = e.Y - yMouse; 
				xMouse = e.X; 
				yMouse = e.Y; 

				//向X轴正方向拖动，原点显示移向X轴负方向
				//计算拖动的X距离映射到坐标图中对应的X轴长度
				float xAxisLength = xDis * (xMax - xMin) / drawRegion.Width; 
				xMax -= xAxisLength; 
				xMin -= xAxisLength; 
				//计算拖动的Y距离映射到坐标图中对应的Y轴长度
				float yAxisLength = yDis * (yMax - yMin) / drawRegion.Height; 
				// Screen Y grows downward, so dragging down raises both Y limits and the plot
				// moves down with the pointer.
				yMax += yAxisLength; 
				yMin += yAxisLength; 
				//取消自动缩放状态
				this.isAutoScaleState = false; 

				this.Invalidate(new Rectangle(0, 0, 1, 1)); 
			} 
		} 
		

		//清除点 
		public void Clear() 
		{     
			// Only the list is emptied: the bounds are re-seeded by the next DrawPoint, and no
			// repaint is requested here.
			drawPoints.Clear(); 
		}


		//绘制点 
		public void DrawPoint(float x, float y) 
		{ 
			drawPoints.Add(new NumericPoint<float>(x, y)); 
			//当添加第一个点时，以该点初始化最大/最小点 
			if (this.drawPoints.Count == 1) 
			{ 
				this.xPointMin = x; 
				this.xPointMax = x; 
				this.yPointMin = y; 
				this.yPointMax = y; 
			} 
			else 
			{ 
				//检验最大/最小点 
				if (x < this.xPointMin) 
				{ 
					this.xPointMin = x; 
				} 
				else if (x > this.xPointMax) 
				{ 
					this.xPointMax = x; 
				} 
				if (y < this.yPointMin) 
				{ 
					this.yPointMin = y; 
				} 
				else if (y > this.yPointMax) 
				{ 
					this.yPointMax = y; 
				} 
			} 

			//自动缩放状态
			if (isAutoScaleState)
			{
				//缩放Y
				AutoScale(y);
			}
			
			// While the mouse is held, the window stays where the user dragged it and no repaint
			// is requested here.
			if (!this.isMouseDown) 
			{ 
				//显示不全的时候移动“图表原点”到“新点”的位置 
				if (x > this.xMax) 
				{ 
					// Slides the window just far enough that the new point sits one unit inside
					// the right edge: 0..100 with x = 105 gives d = 6 and 6..106.
					float d = x + 1 - this.xMax; 
					xMin += d; 
					xMax += d; 
				} 
				else if (x < xMin) 
				{ 
					// Mirror case: with a window of 10..100 and x = 5, d = 6 and the window
					// becomes 4..94, one unit past the point.
					float d = xMin + 1 - x; 
					xMin -= d; 
					xMax -= d; 
				} 
				//重绘 
				this.Invalidate(new Rectangle(0, 0, 1, 1)); 
			}
		}

		/// <summary>
		/// Extends only the limit that was crossed and never shrinks the window, padding by the
		/// span divided by the region height: yMin 0, height 250, y 500 gives yMax 502.
		/// </summary>
		private void AutoScale(float y)
		{
			//缩放Y
			if (y > yMax)
			{
				float centerY = (y - yMin) / drawRegion.Height;
				yMax = y + centerY;
			}
			else if (y < yMin)
			{
				float centerY = (yMax - y) / drawRegion.Height;
				yMin  = y - centerY;
			}
		}


		protected override void OnResize(EventArgs e)
		{
			Layout();
		}
		private void Layout()
		{
			// Drawing area is the control minus a margin on every side; OnPaint maps data onto
			// this rectangle.
			drawRegion = new Rectangle(xMargin,
								   yMargin, 
								   this.Width - xMargin * 2, 
								   this.Height - yMargin * 2);

			//工具栏按钮的大小位置设置
			int minEdgeLength = this.Width > this.Height? this.Height / 8: this.Width / 8;
			
			//toolBarButton
			toolBarButton.Size = new Size(minEdgeLength, minEdgeLength);
			toolBarButton.Location = new Point(this.Width - xMargin - toolBarButton.Width, yMargin);
			//toolBarPanel
			int i = 5;
			toolBarPanel.Size = new Size(minEdgeLength * i, minEdgeLength);
			// The panel is five buttons wide and sits directly left of the toggle button, both at
			// the top right inside the margins.
			toolBarPanel.Location = new Point(this.Width - xMargin - toolBarPanel.Width - toolBarButton.Width, yMargin);
			i = 0;
			//toolBarXZoomInButton
			toolBarXZoomInButton.Size = new Size(minEdgeLength, minEdgeLength);
			// i steps the buttons edge to edge from the panel's left, in the same order as their
			// image indices 1 to 4, then 0.
			toolBarXZoomInButton.Location = new Point(minEdgeLength * i, 0);
			i++;
			//toolBarXZoomOutButton
			toolBarXZoomOutButton.Size = new Size(minEdgeLength, minEdgeLength);
			toolBarXZoomOutButton.Location = new Point(minEdgeLength * i, 0);
			i++;
			//toolBarYZoomInButton
			toolBarYZoomInButton.Size = new Size(minEdgeLength, minEdgeLength);
			toolBarYZoomInButton.Location = new Point(minEdgeLength * i, 0);
			i++;
			//toolBarYZoomOutButton
			toolBarYZoomOutButton.Size = new Size(minEdgeLength, minEdgeLength);
			toolBarYZoomOutButton.Location = new Point(minEdgeLength * i, 0);
			i++;
			//toolBarAutoScaleButton
			toolBarAutoScaleButton.Size = new Size(minEdgeLength, minEdgeLength);
			toolBarAutoScaleButton.Location = new Point(minEdgeLength * i, 0);
		}

		/// <summary>
		/// Rounds half away from zero by truncating after adding or subtracting 0.5: 2.5 gives 3,
		/// -2.5 gives -3, 2.4 gives 2.
		/// </summary>
		private int DecimalRound(float value)
		{
			if (value >= 0)
			{
				return (int)(value + 0.5F);
			}
			else
			{
				return (int)(value - 0.5F);
			}
		}

		//重绘 
		protected override void OnPaint(PaintEventArgs e) 
		{ 
			//定义“显示区域”大小的图表 
			using (Bitmap bitmap = new Bitmap(this.Width, this.Height)) 
			{ 
				//使用Graphics的静态的FromImage方法获取图像的Graphics 
				using (Graphics memoryGraphics = Graphics.FromImage(bitmap)) 
				{ 
					// The frame is drawn into an offscreen bitmap and copied in one step;
					// e.Graphics is used only to measure text.
					int yPos = 0; 
					int xPos = 0; 
					//背景色 
					memoryGraphics.FillRectangle(new SolidBrush(this.BackColor), drawRegion); 


					//以下代码根据点的不同位置绘制网格和坐标轴上的数字 
					//绘制网格和坐标轴上的数字(Y轴) 
					float yAxisLength = gridHeight * (yMax - yMin) / drawRegion.Height; 
					//确定Y轴上要显示的小数点后面有几位有效数字 
					int decimalBit = 0; 
					// yAxisLength is the data span of one grid step. The loop counts
					// multiplications by ten until it reaches 1, so 0.05 gives 2 decimals and
					// steps of 1 or more give none; zero is skipped because the loop would never
					// end.
					if (yAxisLength != 0) 
					{ 
						for (float x = yAxisLength; x < 1; x *= 10) 
						{ 
							decimalBit++; 
						} 
					} 
					// Lines run upward from the bottom every gridHeight pixels, with label i at
					// yMin plus i steps; a line landing on or above the top margin is skipped.
					for (int i = 1; i <= drawRegion.Height / gridHeight; i++) 
					{ 
						yPos = drawRegion.Height - i * gridHeight + yMargin; 
						if (yPos > yMargin) 
						{ 
							memoryGraphics.DrawLine(new Pen(gridColor, 1F), xMargin, yPos, xMargin + drawRegion.Width, yPos); 
							memoryGraphics.DrawString(string.Format("{0}", Math.Round(yMin + i * yAxisLength, decimalBit)), this.Font, new SolidBrush(this.ForeColor), xMargin, yPos); 
						} 
					}

					//显示Y轴标题
					if (yTitle != string.Empty)
					{
						//y坐标标签显示
						memoryGraphics.DrawString(yTitle, this.Font, new SolidBrush(this.ForeColor), xMargin, yMargin);
					}

					//绘制网格和坐标轴上的数字(X轴) 
					float xAxisLength = gridWidth * (xMax - xMin) / drawRegion.Width; 
					//确定X轴上要显示的小数点后面有几位有效数字 
					decimalBit = 0; 
					if (xAxisLength != 0) 
					{ 
						for (float x = xAxisLength; x < 1; x *= 10) 
						{ 
							decimalBit++; 
						} 
					} 
					// Vertical lines run rightward from the left edge; each label sits at the
					// bottom and is pulled left when it would overflow the control.
					for (int i = 1; i <= drawRegion.Width / gridWidth; i++) 
					{ 
						xPos = i * gridWidth + xMargin; 
						if (xPos < drawRegion.Width + xMargin) 
						{ 
							memoryGraphics.DrawLine(new Pen(gridColor, 1F), xPos, yMargin, xPos, yMargin + drawRegion.Height); 
							string temp = string.Format("{0}", Math.Round(xMin + i * xAxisLength, decimalBit)); 
							SizeF size = e.Graphics.MeasureString(temp, this.Font); 
							if (xPos + size.Width > this.Width) 
							{ 
								xPos -= (xPos + (int)size.Width - this.Width); 
							} 
							memoryGraphics.DrawString(temp, this.Font, new SolidBrush(this.ForeColor), xPos + 1, this.Height - yMargin - size.Height); 
						} 
					}

					//显示X轴标题
					if (xTitle != string.Empty)
					{
						//x坐标标签显示
						SizeF size = e.Graphics.MeasureString(xTitle, this.Font);
						memoryGraphics.DrawString(xTitle, this.Font, new SolidBrush(this.ForeColor), this.Width - xMargin - size.Width, this.Height - yMargin - size.Height);
					}

					//绘制点 
					if (drawPoints.Count > 0) 
					{ 
						//存储需要绘制成图的点 
						List<Point> points = new List<Point>(); 
						// leftPoint and rightPoint hold the nearest off-window sample on each
						// side, -1 for none; endPos is the index of the last visible sample.
						int leftPoint = -1; 
						int rightPoint = -1; 
						int endPos = 0; 
						//每个单位Y值对应的像素数 
						float perYPixelY1 = (float)drawRegion.Height / (yMax - yMin); 
						//每个单位X值对应的像素数 
						float perXPixelX1 = (float)drawRegion.Width / (xMax - xMin); 
						//遍历点集合 
						for (int i = 0; i < drawPoints.Count; i++) 
						{ 
							// Visible samples become pixels with Y inverted. The first two are
							// always kept, and later ones are dropped when they land on the same
							// pixel as the previous one.
							if (drawPoints[i].X >= xMin && drawPoints[i].X <= xMax) 
							{ 
								yPos = DecimalRound(perYPixelY1 * (yMax - drawPoints[i].Y)) + yMargin; 
								xPos = DecimalRound(perXPixelX1 * (drawPoints[i].X - xMin)) + xMargin; 
								if (points.Count < 2) 
								{ 
									points.Add(new Point(xPos, yPos)); 
								} 
								else if (yPos != points[points.Count - 1].Y || xPos != points[points.Count - 1].X) 
								{ 
									points.Add(new Point(xPos, yPos)); 
								} 
								endPos = i; 
							} 
							else if (drawPoints[i].X < xMin) 
							{ 
								// Keeps the off-left sample with the largest X, the one closest to
								// the window; the right branch keeps the smallest X.
								if (leftPoint == -1) 
								{ 
									leftPoint = i; 
								} 
								else if (drawPoints[i].X > drawPoints[leftPoint].X) 
								{ 
									leftPoint = i; 
								} 
							} 
							else 
							{ 
								if (rightPoint == -1) 
								{ 
									rightPoint = i; 
								} 
								else if (drawPoints[i].X < drawPoints[rightPoint].X) 
								{ 
									rightPoint = i; 
								} 
							} 
						} 

						//显示最后一个点的Y值 
						if (endPos == drawPoints.Count - 1 && (drawPoints[endPos].Y >= yMin && drawPoints[endPos].Y <= yMax)) 
						{ 
							// Labels the newest sample only when it is visible and within Y range;
							// xPos and yPos still hold its pixel from the loop and are pulled back
							// inside the margins.
							string temp = string.Format("{0}", drawPoints[endPos].Y); 
							SizeF size = e.Graphics.MeasureString(temp, this.Font); 
							if (xPos + size.Width > this.Width - xMargin) 
							{ 
								xPos -= (xPos + (int)size.Width - (this.Width - xMargin)); 
							} 
							if (yPos + size.Height > this.Height - yMargin) 
							{ 
								yPos -= (yPos + (int)size.Height - (this.Height - yMargin)); 
							} 
							memoryGraphics.DrawString(temp, this.Font, new SolidBrush(this.ForeColor), xPos, yPos); 
						} 
						if (leftPoint != -1) 
						{ 
							yPos = (int)Math.Round(drawRegion.Height * (yMax - drawPoints[leftPoint].Y) / (yMax - yMin) + yMargin); 
							xPos = (int)Math.Round(drawRegion.Width * (drawPoints[leftPoint].X - xMin) / (xMax - xMin)) + xMargin; 
							// The nearest off-window neighbours are added at the ends so the line
							// reaches the edges; the margin fill painted later hides any
							// overshoot.
							points.Insert(0, new Point(xPos, yPos)); 
						} 
						if (rightPoint != -1) 
						{ 
							yPos = (int)Math.Round(drawRegion.Height * (yMax - drawPoints[rightPoint].Y) / (yMax - yMin) + yMargin); 
							xPos = (int)Math.Round(drawRegion.Width * (drawPoints[rightPoint].X - xMin) / (xMax - xMin)) + xMargin; 
							points.Add(new Point(xPos, yPos)); 
						} 
						//画线 
						if (points.Count > 1) 
						{ 
							// DrawLines needs at least two points, so a single visible sample
							// draws no line.
							memoryGraphics.DrawLines(new Pen(this.ForeColor, 1F), points.ToArray()); 
						} 
					}

					// The margins are painted last, covering any grid line, label or segment that
					// strayed outside drawRegion.
					memoryGraphics.FillRectangle(new SolidBrush(Color.Chocolate), new Rectangle(0, 0, this.Width, yMargin));
					memoryGraphics.FillRectangle(new SolidBrush(Color.Chocolate), new Rectangle(0, this.Height - yMargin, this.Width, yMargin));
					memoryGraphics.FillRectangle(new SolidBrush(Color.Chocolate), new Rectangle(0, yMargin, xMargin, this.Height - yMargin * 2));
					memoryGraphics.FillRectangle(new SolidBrush(Color.Chocolate), new Rectangle(this.Width - xMargin, yMargin, xMargin, this.Height - yMargin * 2));
				}

				//因为使用这个方法，系统将把图像显示在“显示区域”，从缓存切换到应用程序。 
				Graphics graphics = this.CreateGraphics(); 
				try 
				{ 
					// Copies the finished frame onto the control in a single draw.
					graphics.DrawImage(bitmap, 0, 0); 
				} 
				finally 
				{ 
					graphics.Dispose(); 
				} 
			}
		} 


		///////////////////////界面编辑语言生成的代码///////////////////////
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary> 
		/// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param> 
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region 组件设计器生成的代码

		/// <summary> 
		/// 设计器支持所需的方法 - 不要
		/// 使用代码编辑器修改此方法的内容。
		/// </summary> 
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GraphicBoard));
			this.imageList1 = new System.Windows.Forms.ImageList();
			this.SuspendLayout();
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(30, 30);
			this.imageList1.Images.Clear();
			this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
			this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
			this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource2"))));
			this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource3"))));
			this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource4"))));
			// 
			// GraphicBoard
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Name = "GraphicBoard";
			this.Size = new System.Drawing.Size(460, 273);
			this.ResumeLayout(false);

		}
		#endregion
	} 
}
