/*
 * Starts a WPF drag-and-drop from a source element and, while the drag runs, draws a drag icon at
 * the cursor through an adorner on the source's adorner layer. A left-button press stores
 * DownPoint. A move with the button still held that goes more than 5 pixels on either axis calls
 * GetDragRecordAction for the record at that point. If it returns a record, a DragObject is filled
 * from the handler's virtual properties and passed to the blocking DoDragDrop call. During the
 * drag, each PreviewQueryContinueDrag refreshes the adorner layer so the icon follows the cursor.
 * When DoDragDrop returns, the adorner is removed.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Selnetix.Comm;
using System.Windows.Input;
using System.Windows.Documents;
using Selnetix.DataStructure;

namespace Selnetix.CustomControl
{
    public abstract class BaseDragDropHandler
    {
        /// <summary>
        /// Uses a caller-supplied DragControl as the drag visual and hooks the source's mouse and
        /// drag events at once, so source must be non-null. The move handler is attached to the
        /// bubbling MouseMove event.
        /// </summary>
        public BaseDragDropHandler(FrameworkElement source, FrameworkElement target, DragControl dragCtr)
        {
            this.SourceElement = source;
            this.TargerElement = target;
            this.DragElement = dragCtr;
            this.SourceElement.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(SourceElement_PreviewMouseLeftButtonDown);
            this.SourceElement.MouseMove += new MouseEventHandler(SourceElement_PreviewMouseMove);
            this.SourceElement.PreviewQueryContinueDrag += new QueryContinueDragEventHandler(SourceElement_PreviewQueryContinueDrag);
        }

        /// <summary>
        /// Same wiring as the other constructor, but the drag visual is a new DragControl built
        /// from iconName.
        /// </summary>
        public BaseDragDropHandler(FrameworkElement source, FrameworkElement target, string iconName)
        {
            this.SourceElement = source;
            this.TargerElement = target;
            this.DragElement = new DragControl(iconName);
            this.SourceElement.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(SourceElement_PreviewMouseLeftButtonDown);
            this.SourceElement.MouseMove += new MouseEventHandler(SourceElement_PreviewMouseMove);
            this.SourceElement.PreviewQueryContinueDrag += new QueryContinueDragEventHandler(SourceElement_PreviewQueryContinueDrag);
        }
        
        /// <summary>
        /// 允许拖放的目标节点类型
        /// </summary>
        public virtual ObjectType[] DropTypes
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// 允许拖放的节点类型
        /// </summary>
        public virtual ObjectType[] DragTypes
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Copied into DragObject.IsSubClass at drag start; false unless a subclass overrides it.
        /// </summary>
        public virtual bool IsSubClass
        {
            get
            {
                return false;
            }
        }
         
        /// <summary>
        /// Copied into DragObject.DragType; the base reports Unknown.
        /// </summary>
        public virtual DragType DragType
        {
            get
            {
                return DragType.Unknown;
            }
        }

        public FrameworkElement SourceElement { get; set; }

        public FrameworkElement TargerElement { get; set; }

        public DragControl DragElement { get; set; }

        public DragDropAdorner Adorner { get; private set; }

        /// <summary>
        /// Each concrete handler must name its kind; the value is copied into
        /// DragObject.DragDropHandler.
        /// </summary>
        public abstract DragDropHandlerType DragDropHandler { get; }

        /// <summary>
        /// Replaced on every move that passes the threshold, with the record returned for
        /// DownPoint, and kept after the drag ends.
        /// </summary>
        public BaseNotifyPropertyChanged DragRecord { get; private set; }

        /// <summary>
        /// Called with DownPoint in SourceElement coordinates; must be assigned before the first
        /// qualifying move, since it is invoked without a null check. Returning null cancels the
        /// drag.
        /// </summary>
        public Func<Point, BaseNotifyPropertyChanged> GetDragRecordAction { get; set; }

        /// <summary>
        /// Press position relative to SourceElement, used both for the movement threshold and for
        /// the record lookup.
        /// </summary>
        protected Point DownPoint;
        protected virtual void SourceElement_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DownPoint = Mouse.GetPosition(SourceElement);
        }

		protected virtual void SourceElement_PreviewMouseMove(object sender, MouseEventArgs e)
		{
			// Moves without the left button held never start a drag.
			if (Mouse.LeftButton != MouseButtonState.Pressed)
			{
				return;
			}

			Point p = e.GetPosition(SourceElement);

			// The threshold is per axis: pressing at (10,10) and moving to (14,16) starts a drag
			// because |16-10| = 6 > 5, while (14,14) does not.
			if (Math.Abs(p.X - DownPoint.X) > 5 || Math.Abs(p.Y - DownPoint.Y) > 5) //加此判断可避免没有移动也会拖拽的bug
			{
				DragObject dragObj = new DragObject();
				// The record is looked up at the press point, not the current point, so the item
				// first pressed is the one dragged.
				this.DragRecord = GetDragRecordAction(this.DownPoint);
				if (this.DragRecord != null)
				{
					dragObj.DropTypes = this.DropTypes;
					dragObj.IsSubClass = this.IsSubClass;
					dragObj.DragRecord = this.DragRecord;
					dragObj.SourceElement = this.SourceElement;
					dragObj.TargetElement = this.TargerElement;
					dragObj.DragDropHandler = this.DragDropHandler;
					dragObj.DragType = this.DragType;
					// The adorner constructor adds itself to the source's adorner layer, so the
					// icon shows from this point.
					Adorner = new DragDropAdorner(SourceElement, TargerElement, DragElement);
                    Mouse.Capture(DragElement, CaptureMode.Element);
					// Blocks until the drop completes or is cancelled; only the Move effect is
					// offered.
					DragDrop.DoDragDrop(SourceElement, dragObj, DragDropEffects.Move);
					// Takes the icon off the adorner layer once the drag is over.
					if (Adorner != null)
					{
						Adorner.ClearSource();
					}
				}
			}
		}

        /// <summary>
        /// Raised repeatedly during the drag; updating the layer re-renders the adorner, so
        /// OnRender redraws the icon at the current cursor position.
        /// </summary>
        protected virtual void SourceElement_PreviewQueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            if (Adorner != null)
            {
                Adorner.UpdateSource();
            }
        }
    }

    public class DragDropAdorner : Adorner
    {
        /// <summary>
        /// Adds itself to the source's adorner layer. AdornerLayer.GetAdornerLayer returns null
        /// when no ancestor provides a layer, so the source must sit under one.
        /// </summary>
        private DragDropAdorner(FrameworkElement sourceElement, FrameworkElement targetElement)
            : base(sourceElement)
        {
            // Hidden from hit testing, so the icon does not take mouse or drop hits from the
            // elements below it.
            this.IsHitTestVisible = false;
            this.SourceElement = sourceElement;
            this.TargerElement = targetElement;
            this.AdornerLayerSource.Add(this);
        }
		public DragDropAdorner(FrameworkElement sourceElement, FrameworkElement targetElement, DragControl dragControl)
			: this(sourceElement, targetElement)
		{
			this.IsHitTestVisible = false;
			this.SourceElement = sourceElement;
			this.TargerElement = targetElement;
			this.DragElement = dragControl;
		}
        /// <summary>
        /// A blank iconName leaves DragElement null, and OnRender then draws nothing.
        /// </summary>
        public DragDropAdorner(FrameworkElement sourceElement, FrameworkElement targetElement, string iconName)
            : this(sourceElement, targetElement)
        {
            this.IsHitTestVisible = false;
            this.SourceElement = sourceElement;
            this.TargerElement = targetElement;
            if (!string.IsNullOrWhiteSpace(iconName))
            {
                this.DragElement = new DragControl(iconName);
            }
        }

        public FrameworkElement SourceElement { get; set; }

        public FrameworkElement TargerElement { get; set; }

        public DragControl DragElement { get; set; }

        /// <summary>
        /// Looked up again on every access rather than stored.
        /// </summary>
        public AdornerLayer AdornerLayerSource
        {
            get
            {
                return AdornerLayer.GetAdornerLayer(this.SourceElement);
            }
        }

        public AdornerLayer AdornerLayerTarget
        {
            get
            {
                return AdornerLayer.GetAdornerLayer(this.TargerElement);
            }
        }

        public void ClearSource()
        {
            AdornerLayerSource.Remove(this);
        }

        public void UpdateSource()
        {
            AdornerLayerSource.Update();
        }

		/// <summary>
		/// GetCursorPos gives screen pixels, which PointFromScreen turns into adorner coordinates.
		/// The icon is then centred there: a 32x24 DragElement with the cursor at local (100,50)
		/// gives the rect (84,38,32,24). The VisualBrush paints the live DragElement, and the
		/// zero-width transparent pen draws no border.
		/// </summary>
		protected override void OnRender(DrawingContext drawingContext)
		{
			base.OnRender(drawingContext);
			if (DragElement != null)
			{
				POINT p;

				p = new POINT();
				if (WindowsAPI.GetCursorPos(out p))
				{
					Point ps = PointFromScreen(new Point(p.x, p.y));
					Rect rect = new Rect(ps.X - (DragElement.ActualWidth / 2), ps.Y - (DragElement.ActualHeight / 2), DragElement.ActualWidth, DragElement.ActualHeight);
					drawingContext.PushOpacity(1);
					drawingContext.DrawRectangle(new VisualBrush(this.DragElement), new Pen(Brushes.Transparent, 0), rect);
					drawingContext.Pop();
				}
			}

		}
    }

    /// <summary>
    /// 拖放对象
    /// </summary>
    public class DragObject
    {
        /// <summary>
        /// The payload handed to DoDragDrop; drop handlers read these fields to decide whether and
        /// how to accept the drop.
        /// </summary>
        public DragObject()
        {
        }

        /// <summary>
        /// IsSubClass and DragDropHandler are not set here and keep their default values.
        /// </summary>
        public DragObject(ObjectType[] dropTypes, DragType dragType, FrameworkElement sourceElement, FrameworkElement targetElement, BaseNotifyPropertyChanged dragRecord)
        {
            this.DropTypes = dropTypes;
            this.DragType = dragType;
            this.SourceElement = sourceElement;
            this.TargetElement = targetElement;
            this.DragRecord = dragRecord;
        }

        public ObjectType[] DropTypes { get; set; }

        public bool IsSubClass { get; set; }

        public DragType DragType { get; set; }

        public DragDropHandlerType DragDropHandler { get; set; }

        public FrameworkElement SourceElement { get; set; }

        public FrameworkElement TargetElement { get; set; }

        public BaseNotifyPropertyChanged DragRecord { get; set; }

    }
}
