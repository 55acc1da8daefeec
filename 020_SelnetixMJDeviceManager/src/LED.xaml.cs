/*
 * A dialog that edits one RowContent, the settings for a single row of an LED display. The
 * constructor fills the option lists, then copies the row's stored values into dependency
 * properties that the view binds to. OnOKClick writes every value back into that same RowContent
 * and closes with OK, so the caller reads the edits through its own reference. Font and colour are
 * picked in Windows Forms dialogs, and the font-weight flags become one checkable record per flag,
 * which are ORed back together on OK. Special parameters picked in a second dialog are appended to
 * the text.
 */
using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.FC8864.Protocol;
using Selnetix.Language;
using Selnetix.YKT.Windows;
using LEDComm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows;
using System.Windows.Media;
using CommHelper = Selnetix.YKT.Windows.CommHelper;
using Brushes = System.Windows.Media.Brushes;
using Color = System.Windows.Media.Color;

namespace Selnetix.MJDeviceManager
{
    /// <summary>
    /// 编辑lED内容
    /// </summary>
    public partial class EditLEDRowContentDialog : BasePopupWindowV2
    {
        #region 构造函数

        /// <summary>
        /// 编辑LED行内容
        /// </summary>
        public EditLEDRowContentDialog(RowContent m_RowContent)
        {
            // InitializeComponent loads the XAML first, so the bound controls exist before any
            // dependency property below is given a value.
            InitializeComponent();
            // Each list pairs the values of an enum with display text, as the property types show.
            // SpeedModeList is the one list shared by all three speed selectors: in, out and stop.
            LEDAlignmentList = CommHelper.Fill<LEDAlignment>();
            LEDVerticalList = CommHelper.Fill<LEDVertical>();
            InMethodList = CommHelper.Fill<InMethod>();
            SpeedModeList = CommHelper.Fill<SpeedMode>();
            OutMethodList = CommHelper.Fill<OutMethod>();
            StopMethodList = CommHelper.Fill<StopMethod>();
            // Starts empty and is filled at the end of the constructor, once the stored weight
            // flags are known.
            FontWeightList = new ObservableCollection<LEDFontWeightRecord>();

            CurrentContent = m_RowContent;
            // The fallback font, 12 point, kept when no row is given or the row has a blank family
            // name.
            CurrentFont = new Font("宋体", 12);
            // FontFamilyName is only a display string in the form name(size). The int cast drops
            // fractions, so a 10.5 point font shows as 10 here.
            FontFamilyName = string.Format("{0}({1})", CurrentFont.FontFamily.Name, (int)CurrentFont.Size);
            // Zero means no weight flag is set, so with no row every weight record except one
            // valued 0 starts unchecked.
            LEDFontWeight nFontWeight = 0;

            // With a null row, every dependency property keeps its registered default: Left
            // alignment, Direct in and out, NoStop, Normal speeds, red text, zero position and
            // size, and empty content.
            if (CurrentContent != null)
            {
                Content = CurrentContent.Content;
                if (!string.IsNullOrWhiteSpace(CurrentContent.FontFamilyName))
                {
                    // A font is built from the row only when the row names a family; otherwise
                    // CurrentFont stays at the fallback above.
                    CurrentFont = new Font(CurrentContent.FontFamilyName, CurrentContent.FontSize);
                }
                // This runs even when the family name is blank, so the label can then read "(12)"
                // while CurrentFont is still the fallback font.
                FontFamilyName = string.Format("{0}({1})", CurrentContent.FontFamilyName, CurrentContent.FontSize);
                // These four are separate int dependency properties of this dialog, registered
                // further down, and hold the row's position and size.
                Left = CurrentContent.Left;
                Top = CurrentContent.Top;
                Width = CurrentContent.Width;
                Height = CurrentContent.Height;
                DisplayBrushCardEvent = CurrentContent.DisplayBrushCardEvent;
                // The row stores each choice as an int, and each is cast straight to its enum with
                // no range check. An int with no matching member stays an unnamed enum value.
                SelectedLEDAlignment = (LEDAlignment)CurrentContent.Alignment;
                SelectedLEDVertical = (LEDVertical)CurrentContent.Vertical;
                SelectedInMethod = (InMethod)CurrentContent.InMethod;
                SelectedInSpeedMode = (SpeedMode)CurrentContent.InSpeed;
                SelectedOutMethod = (OutMethod)CurrentContent.OutMethod;
                SelectedOutSpeedMode = (SpeedMode)CurrentContent.OutSpeed;
                SelectedStopMethod = (StopMethod)CurrentContent.StopMethod;
                SelectedStopSpeedMode = (SpeedMode)CurrentContent.StopSpeed;
                // The row keeps the colour as a packed uint. ColorHelper.ToColor unpacks it here,
                // and ColorHelper.ToRgb packs it again in OnOKClick.
                Color nColor = ColorHelper.ToColor(CurrentContent.FontColor);
                FontColor = new SolidColorBrush(nColor);
                // The stored int can hold several weight flags combined, which the loop below
                // splits into records.
                nFontWeight = (LEDFontWeight)CurrentContent.FontWeight;
            }

            // Adds one record for each LEDFontWeight value. A record is checked when all of its
            // bits are set in the stored weight. Example: stored weight 3 checks the members
            // valued 1 and 2 (3&1 == 1, 3&2 == 2) and leaves one valued 4 unchecked (3&4 == 0). A
            // member valued 0 would always be checked.
            foreach (LEDFontWeight nWeight in Enum.GetValues(typeof(LEDFontWeight)))
            {
                LEDFontWeightRecord nRecord = new LEDFontWeightRecord();
                // The record's text comes from LanguageManager, keyed by the enum value.
                nRecord.Name = LanguageManager.GetString((Enum)nWeight);
                nRecord.FontWeight = nWeight;
                nRecord.IsChecked = (nFontWeight & nWeight) == nWeight;
                FontWeightList.Add(nRecord);
            }
        }
        #endregion
        #region 公共属性

        /// <summary>
        /// 显示内容
        /// </summary>
        public RowContent CurrentContent { get; set; }

        /// <summary>
        /// 当前显示的文字字体
        /// </summary>
        public Font CurrentFont { get; set; }

        #endregion
        #region 依赖注入属性

        /// <summary>
        /// 显示内容
        /// </summary>
        public string Content
        {
            // Each wrapper only forwards to GetValue and SetValue, so code and bindings share one
            // store. The cast in every getter has to match the type the property was registered
            // with below.
            get { return (string)GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        /// <summary>
        /// 字体名称
        /// </summary>
        public string FontFamilyName
        {
            get { return (string)GetValue(FontFamilyNameProperty); }
            set { SetValue(FontFamilyNameProperty, value); }
        }

        /// <summary>
        /// 行左侧位置
        /// </summary>
        public int Left
        {
            // Left, Top, Width and Height are int dependency properties registered on this dialog,
            // and their registered default is 0.
            get { return (int)GetValue(LeftProperty); }
            set { SetValue(LeftProperty, value); }
        }

        /// <summary>
        /// 行顶部位置
        /// </summary>
        public int Top
        {
            get { return (int)GetValue(TopProperty); }
            set { SetValue(TopProperty, value); }
        }

        /// <summary>
        /// 显示行宽度
        /// </summary>
        public int Width
        {
            get { return (int)GetValue(WidthProperty); }
            set { SetValue(WidthProperty, value); }
        }

        /// <summary>
        ///  显示行高度
        /// </summary>
        public int Height
        {
            get { return (int)GetValue(HeightProperty); }
            set { SetValue(HeightProperty, value); }
        }

        /// <summary>
        /// 是否显示刷卡事件
        /// </summary>
        public bool DisplayBrushCardEvent
        {
            get { return (bool)GetValue(DisplayBrushCardEventProperty); }
            set { SetValue(DisplayBrushCardEventProperty, value); }
        }
        /// <summary>
        /// 字体颜色
        /// </summary>
        public SolidColorBrush FontColor
        {
            // Until it is set, this returns the shared Brushes.Red default. The code replaces the
            // brush with a new one each time and never changes the brush in place.
            get { return (SolidColorBrush)GetValue(FontColorProperty); }
            set { SetValue(FontColorProperty, value); }
        }

        /// <summary>
        /// 字体粗细列表
        /// </summary>
        public ObservableCollection<LEDFontWeightRecord> FontWeightList
        {
            // The view changes IsChecked on these records, and OnOKClick reads only IsChecked and
            // FontWeight back from them.
            get { return (ObservableCollection<LEDFontWeightRecord>)GetValue(FontWeightListProperty); }
            set { SetValue(FontWeightListProperty, value); }
        }
        /// <summary>
        /// 显示对齐
        /// </summary>
        public ObservableCollection<KeyValuePair<LEDAlignment, string>> LEDAlignmentList
        {
            get { return (ObservableCollection<KeyValuePair<LEDAlignment, string>>)GetValue(LEDAlignmentListProperty); }
            set { SetValue(LEDAlignmentListProperty, value); }
        }

        /// <summary>
        /// 选择的显示对齐方式
        /// </summary>
        public LEDAlignment SelectedLEDAlignment
        {
            get { return (LEDAlignment)GetValue(SelectedLEDAlignmentProperty); }
            set { SetValue(SelectedLEDAlignmentProperty, value); }
        }
        /// <summary>
        /// 垂直对齐列表
        /// </summary>
        public ObservableCollection<KeyValuePair<LEDVertical, string>> LEDVerticalList
        {
            get { return (ObservableCollection<KeyValuePair<LEDVertical, string>>)GetValue(LEDVerticalListProperty); }
            set { SetValue(LEDVerticalListProperty, value); }
        }

        /// <summary>
        /// 选择的垂直对齐方式
        /// </summary>
        public LEDVertical SelectedLEDVertical
        {
            // Registered with default(LEDVertical), the enum member whose value is 0, unlike the
            // other selections, which name an explicit member.
            get { return (LEDVertical)GetValue(SelectedLEDVerticalProperty); }
            set { SetValue(SelectedLEDVerticalProperty, value); }
        }
        /// <summary>
        /// 进入方式列表
        /// </summary>
        public ObservableCollection<KeyValuePair<InMethod, string>> InMethodList
        {
            get { return (ObservableCollection<KeyValuePair<InMethod, string>>)GetValue(InMethodListProperty); }
            set { SetValue(InMethodListProperty, value); }
        }

        /// <summary>
        /// 速度模式列表
        /// </summary>
        public ObservableCollection<KeyValuePair<SpeedMode, string>> SpeedModeList
        {
            get { return (ObservableCollection<KeyValuePair<SpeedMode, string>>)GetValue(SpeedModeListProperty); }
            set { SetValue(SpeedModeListProperty, value); }
        }

        /// <summary>
        /// 进入方式
        /// </summary>
        public InMethod SelectedInMethod
        {
            get { return (InMethod)GetValue(SelectedInMethodProperty); }
            set { SetValue(SelectedInMethodProperty, value); }
        }

        /// <summary>
        /// 进入方式速度模式
        /// </summary>
        public SpeedMode SelectedInSpeedMode
        {
            // The in, out and stop speeds are three separate selections, all drawn from the single
            // shared SpeedModeList.
            get { return (SpeedMode)GetValue(SelectedInSpeedModeProperty); }
            set { SetValue(SelectedInSpeedModeProperty, value); }
        }

        /// <summary>
        /// 变化方式列表
        /// </summary>
        public ObservableCollection<KeyValuePair<OutMethod, string>> OutMethodList
        {
            get { return (ObservableCollection<KeyValuePair<OutMethod, string>>)GetValue(OutMethodListProperty); }
            set { SetValue(OutMethodListProperty, value); }
        }

        /// <summary>
        /// 变化方式
        /// </summary>
        public OutMethod SelectedOutMethod
        {
            get { return (OutMethod)GetValue(SelectedOutMethodProperty); }
            set { SetValue(SelectedOutMethodProperty, value); }
        }

        /// <summary>
        /// 变化方式速度模式
        /// </summary>
        public SpeedMode SelectedOutSpeedMode
        {
            get { return (SpeedMode)GetValue(SelectedOutSpeedModeProperty); }
            set { SetValue(SelectedOutSpeedModeProperty, value); }
        }

        /// <summary>
        /// 停留方式列表
        /// </summary>
        public ObservableCollection<KeyValuePair<StopMethod, string>> StopMethodList
        {
            get { return (ObservableCollection<KeyValuePair<StopMethod, string>>)GetValue(StopMethodListProperty); }
            set { SetValue(StopMethodListProperty, value); }
        }

        /// <summary>
        /// 停留方式
        /// </summary>
        public StopMethod SelectedStopMethod
        {
            get { return (StopMethod)GetValue(SelectedStopMethodProperty); }
            set { SetValue(SelectedStopMethodProperty, value); }
        }

        /// <summary>
        /// 停留方式速度模式
        /// </summary>
        public SpeedMode SelectedStopSpeedMode
        {
            get { return (SpeedMode)GetValue(SelectedStopSpeedModeProperty); }
            set { SetValue(SelectedStopSpeedModeProperty, value); }
        }
        #endregion

        #region 生成对象属性

        /// <summary>
        /// 显示内容
        /// </summary>
        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register("Content", typeof(string), typeof(EditLEDRowContentDialog), new PropertyMetadata(string.Empty));

        /// <summary>
        /// 字体名称
        /// </summary>
        public static readonly DependencyProperty FontFamilyNameProperty =
            DependencyProperty.Register("FontFamilyName", typeof(string), typeof(EditLEDRowContentDialog), new PropertyMetadata(string.Empty));

        /// <summary>
        /// 行左侧位置
        /// </summary>
        public static readonly DependencyProperty LeftProperty =
            DependencyProperty.Register("Left", typeof(int), typeof(EditLEDRowContentDialog), new PropertyMetadata(0));

        /// <summary>
        /// 行顶部位置
        /// </summary>
        public static readonly DependencyProperty TopProperty =
            DependencyProperty.Register("Top", typeof(int), typeof(EditLEDRowContentDialog), new PropertyMetadata(0));

        /// <summary>
        /// 显示行宽度
        /// </summary>
        public static readonly DependencyProperty WidthProperty =
            DependencyProperty.Register("Width", typeof(int), typeof(EditLEDRowContentDialog), new PropertyMetadata(0));

        /// <summary>
        ///  显示行高度
        /// </summary>
        public static readonly DependencyProperty HeightProperty =
            DependencyProperty.Register("Height", typeof(int), typeof(EditLEDRowContentDialog), new PropertyMetadata(0));

        /// <summary>
        /// 是否显示刷卡事件
        /// </summary>
        public static readonly DependencyProperty DisplayBrushCardEventProperty =
            DependencyProperty.Register("DisplayBrushCardEvent", typeof(bool), typeof(EditLEDRowContentDialog), new PropertyMetadata(false));

        /// <summary>
        /// 字体颜色
        /// </summary>
        public static readonly DependencyProperty FontColorProperty =
            DependencyProperty.Register("FontColor", typeof(SolidColorBrush), typeof(EditLEDRowContentDialog), new PropertyMetadata(Brushes.Red));

        /// <summary>
        /// 字体粗细列表
        /// </summary>
        public static readonly DependencyProperty FontWeightListProperty =
            DependencyProperty.Register("FontWeightList", typeof(ObservableCollection<LEDFontWeightRecord>), typeof(EditLEDRowContentDialog), new PropertyMetadata(null));

        /// <summary>
        /// 显示对齐
        /// </summary>
        public static readonly DependencyProperty LEDAlignmentListProperty =
            DependencyProperty.Register("LEDAlignmentList", typeof(ObservableCollection<KeyValuePair<LEDAlignment, string>>), typeof(EditLEDRowContentDialog), new PropertyMetadata(null));

        /// <summary>
        /// 选择的显示对齐方式
        /// </summary>
        public static readonly DependencyProperty SelectedLEDAlignmentProperty =
            DependencyProperty.Register("SelectedLEDAlignment", typeof(LEDAlignment), typeof(EditLEDRowContentDialog), new PropertyMetadata(LEDAlignment.Left));

        /// <summary>
        /// 垂直对齐列表
        /// </summary>
        public static readonly DependencyProperty LEDVerticalListProperty =
            DependencyProperty.Register("LEDVerticalList", typeof(ObservableCollection<KeyValuePair<LEDVertical, string>>), typeof(EditLEDRowContentDialog), new PropertyMetadata(null));

        /// <summary>
        /// 选择的垂直对齐方式
        /// </summary>
        public static readonly DependencyProperty SelectedLEDVerticalProperty =
            DependencyProperty.Register("SelectedLEDVertical", typeof(LEDVertical), typeof(EditLEDRowContentDialog), new PropertyMetadata(default(LEDVertical)));

        /// <summary>
        /// 进入方式列表
        /// </summary>
        public static readonly DependencyProperty InMethodListProperty =
            DependencyProperty.Register("InMethodList", typeof(ObservableCollection<KeyValuePair<InMethod, string>>), typeof(EditLEDRowContentDialog), new PropertyMetadata(null));

        /// <summary>
        /// 速度模式列表
        /// </summary>
        public static readonly DependencyProperty SpeedModeListProperty =
            DependencyProperty.Register("SpeedModeList", typeof(ObservableCollection<KeyValuePair<SpeedMode, string>>), typeof(EditLEDRowContentDialog), new PropertyMetadata(null));

        /// <summary>
        /// 进入方式
        /// </summary>
        public static readonly DependencyProperty SelectedInMethodProperty =
            DependencyProperty.Register("SelectedInMethod", typeof(InMethod), typeof(EditLEDRowContentDialog), new PropertyMetadata(InMethod.Direct));

        /// <summary>
        /// 进入方式速度模式
        /// </summary>
        public static readonly DependencyProperty SelectedInSpeedModeProperty =
            DependencyProperty.Register("SelectedInSpeedMode", typeof(SpeedMode), typeof(EditLEDRowContentDialog), new PropertyMetadata(SpeedMode.Normal));

        /// <summary>
        /// 变化方式列表
        /// </summary>
        public static readonly DependencyProperty OutMethodListProperty =
            DependencyProperty.Register("OutMethodList", typeof(ObservableCollection<KeyValuePair<OutMethod, string>>), typeof(EditLEDRowContentDialog), new PropertyMetadata(null));

        /// <summary>
        /// 变化方式
        /// </summary>
        public static readonly DependencyProperty SelectedOutMethodProperty =
            DependencyProperty.Register("SelectedOutMethod", typeof(OutMethod), typeof(EditLEDRowContentDialog), new PropertyMetadata(OutMethod.Direct));

        /// <summary>
        /// 变化方式速度模式
        /// </summary>
        public static readonly DependencyProperty SelectedOutSpeedModeProperty =
            DependencyProperty.Register("SelectedOutSpeedMode", typeof(SpeedMode), typeof(EditLEDRowContentDialog), new PropertyMetadata(SpeedMode.Normal));

        /// <summary>
        /// 停留方式列表
        /// </summary>
        public static readonly DependencyProperty StopMethodListProperty =
            DependencyProperty.Register("StopMethodList", typeof(ObservableCollection<KeyValuePair<StopMethod, string>>), typeof(EditLEDRowContentDialog), new PropertyMetadata(null));

        /// <summary>
        /// 停留方式
        /// </summary>
        public static readonly DependencyProperty SelectedStopMethodProperty =
            DependencyProperty.Register("SelectedStopMethod", typeof(StopMethod), typeof(EditLEDRowContentDialog), new PropertyMetadata(StopMethod.NoStop));

        /// <summary>
        /// 停留方式速度模式
        /// </summary>
        public static readonly DependencyProperty SelectedStopSpeedModeProperty =
            DependencyProperty.Register("SelectedStopSpeedMode", typeof(SpeedMode), typeof(EditLEDRowContentDialog), new PropertyMetadata(SpeedMode.Normal));

        #endregion
        #region 重写父类方法

        /// <summary>
        /// 当OK按钮点击时
        /// </summary>
        protected override void OnOKClick(object sender, RoutedEventArgs e)
        {
            // Writes straight into the RowContent passed to the constructor, with no copy, so this
            // step needs CurrentContent to be non-null.
            CurrentContent.Content = Content;
            // Family and size are taken from CurrentFont, not from the FontFamilyName label, which
            // is only for display.
            CurrentContent.FontFamilyName = CurrentFont.FontFamily.Name;
            CurrentContent.FontSize = CurrentFont.Size;
            CurrentContent.Left = Left;
            CurrentContent.Top = Top;
            CurrentContent.Width = Width;
            CurrentContent.Height = Height;
            CurrentContent.DisplayBrushCardEvent = DisplayBrushCardEvent;
            // Turns each enum choice back into the int the row stores, the reverse of the casts in
            // the constructor.
            CurrentContent.Alignment = (int)SelectedLEDAlignment;
            CurrentContent.Vertical = (int)SelectedLEDVertical;
            CurrentContent.InMethod = (int)SelectedInMethod;
            CurrentContent.InSpeed = (int)SelectedInSpeedMode;
            CurrentContent.OutMethod = (int)SelectedOutMethod;
            CurrentContent.OutSpeed = (int)SelectedOutSpeedMode;
            CurrentContent.StopMethod = (int)SelectedStopMethod;
            CurrentContent.StopSpeed = (int)SelectedStopSpeedMode;
            // The weight is rebuilt from zero by ORing together the flags of the checked records.
            // Example: with the records valued 1 and 4 checked, the result is 5. With none checked
            // it is 0.
            LEDFontWeight nWeight = 0;

            foreach (LEDFontWeightRecord nRecord in FontWeightList)
            {
                if (nRecord.IsChecked)
                {
                    nWeight |= nRecord.FontWeight;
                }
            }
            CurrentContent.FontWeight = (int)nWeight;
            // ToRgb packs the brush colour into the uint form that the constructor unpacks with
            // ToColor.
            Color nColor = FontColor.Color;
            CurrentContent.FontColor = (uint)ColorHelper.ToRgb(nColor);
            // DialogResult is set only after every field has been written, so a caller that sees
            // OK finds the row already updated.
            DialogResult = DialogResultEx.OK;
        }
        #endregion

        #region 事件响应

        /// <summary>
        /// 选择字体按钮
        /// </summary>
        private void PathButton_Click(object sender, RoutedEventArgs e)
        {
            // Any FontDialog result other than Cancel is taken as accepting the chosen font.
            System.Windows.Forms.FontDialog nFontDialog = new System.Windows.Forms.FontDialog();
            if (nFontDialog.ShowDialog() != System.Windows.Forms.DialogResult.Cancel)
            {
                // At OK, only the family name and size of this font are written to the row. Style
                // choices made in the font dialog do not change FontWeightList.
                CurrentFont = nFontDialog.Font;
                // Unlike the constructor, this does not cast the size to int, so a 10.5 point font
                // shows as 10.5 here.
                FontFamilyName = string.Format("{0}({1})", CurrentFont.FontFamily.Name.ToString(), CurrentFont.Size);
            }
        }

        /// <summary>
        /// 选择字体颜色按钮
        /// </summary>
        private void selectedFontColor_Click(object sender, RoutedEventArgs e)
        {
            // The colour is applied only when the ColorDialog returns OK. Any other result leaves
            // FontColor unchanged.
            System.Windows.Forms.ColorDialog nColorDialog = new System.Windows.Forms.ColorDialog();
            if (nColorDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                System.Drawing.Color nColor = nColorDialog.Color;
                // Only the red, green and blue channels are copied. Color.FromRgb makes the brush
                // fully opaque whatever alpha the picked colour had.
                FontColor = new SolidColorBrush(Color.FromRgb(nColor.R, nColor.G, nColor.B));
            }
        }
        /// <summary>
        /// 插入特殊参数
        /// </summary>
        private void btnInsertParams_Click(object sender, RoutedEventArgs e)
        {
            // The nested dialog shows through a callback, so the append below runs only when that
            // dialog closes.
            InsertLEDSpecialTypeDialog nDialog = new InsertLEDSpecialTypeDialog();
            nDialog.ShowDialog(delegate(DialogResultEventArgs dialogArgs)
            {
                if (dialogArgs.DialogResult == DialogResultEx.OK)
                {
                    // Appends the chosen Mask to the end of Content, after any text already there,
                    // because += concatenates.
                    Content += nDialog.Mask;
                }
            });
        }
        #endregion
    }
}
