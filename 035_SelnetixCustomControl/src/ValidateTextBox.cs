/*
 * Provides a text box that checks typed input against a mode-specific pattern. In numeric modes it
 * filters the text in place; in IP and MAC modes it splits the value across a row of sub-boxes
 * built inside the PART_Panel template part. Value is the shared state: OnTextChanged and
 * partBox_TextChanged write it, and its change callback, Loaded and OnTextChanged split it by Unit
 * back into the sub-boxes. InitPart does nothing until PART_Panel is found, so sub-boxes appear
 * only once the template is applied; OnApplyTemplate, Loaded, the Mode callback and OnTextChanged
 * all call it. OnPreviewKeyDown moves focus between sub-boxes and caps plain text at TextLength.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace Selnetix.CustomControl
{
  [TemplatePart(Name = "PART_ICON", Type = typeof(Path))]
  [TemplatePart(Name = "PART_Panel", Type = typeof(Grid))]
  public class ValidateTextBox : BaseTextBox
  {
    #region PropertyChanged
    /// <summary>
    /// Only a change to IP rebuilds the sub-boxes here. Other modes, MAC included, rely on
    /// OnApplyTemplate, Loaded or OnTextChanged to call InitPart, and nothing runs at design time.
    /// </summary>
    public static readonly DependencyProperty ModeProperty = DependencyProperty.Register("Mode",
                                                                                         typeof(ValidataType),
                                                                                         typeof(ValidateTextBox),
                                                                                         new PropertyMetadata(ValidataType.None,
                                                                                                              (o, e) =>
                                                                                                              {
                                                                                                                ValidateTextBox textbox = o as ValidateTextBox;
                                                                                                                ValidataType type = (ValidataType)e.NewValue;
                                                                                                                if (!DesignerProperties.GetIsInDesignMode(textbox))
                                                                                                                {
                                                                                                                  switch (type)
                                                                                                                  {
                                                                                                                    case ValidataType.IP:
                                                                                                                      textbox.InitPart();
                                                                                                                      break;
                                                                                                                  }

                                                                                                                }
                                                                                                              }));

    /// <summary>
    /// Maximum digits after the decimal point, passed as the second format argument of the Float
    /// pattern in Check.
    /// </summary>
    public static readonly DependencyProperty PrecisionProperty = DependencyProperty.Register("Precision", typeof(int), typeof(ValidateTextBox), new PropertyMetadata(2));

    /// <summary>
    /// Maximum character count. It sizes the numeric patterns (TextLength - 1 digits after the
    /// first), caps typing in OnPreviewKeyDown and, in numeric modes, sets Max on load.
    /// </summary>
    public static readonly DependencyProperty TextLengthProperty = DependencyProperty.Register("TextLength",
                                                                                                typeof(int),
                                                                                                typeof(ValidateTextBox),
                                                                                                new FrameworkPropertyMetadata(10, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    /// <summary>
    /// Separator used both to split Value into groups and as the text of the separator columns that
    /// InitPart builds.
    /// </summary>
    public static readonly DependencyProperty UnitProperty = DependencyProperty.Register("Unit", typeof(string), typeof(ValidateTextBox), new PropertyMetadata("."));

    /// <summary>
    /// Number of sub-boxes in IP and MAC modes; InitPart lays out 2 * GroupCount - 1 columns.
    /// </summary>
    public static readonly DependencyProperty GroupCountProperty = DependencyProperty.Register("GroupCount", typeof(int), typeof(ValidateTextBox), new PropertyMetadata(4));

    /// <summary>
    /// Pushes a new Value into sub-boxes that already exist. A blank value clears all of them;
    /// otherwise the value is split on Unit with empty pieces dropped, and piece i goes to box i
    /// when both exist. A value that splits into a single piece leaves the boxes untouched.
    /// </summary>
    public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value",
                                                                                           typeof(string),
                                                                                           typeof(ValidateTextBox),
                                                                                           new FrameworkPropertyMetadata(string.Empty,
                                                                                                                         FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                                                                                                                         (o, e) =>
                                                                                                                         {
                                                                                                                           ValidateTextBox textbox = o as ValidateTextBox;
                                                                                                                           if (!DesignerProperties.GetIsInDesignMode(textbox))
                                                                                                                           {
                                                                                                                             if (textbox.PartBoxDic != null && textbox.PartBoxDic.Count > 0)
                                                                                                                             {
                                                                                                                               if (e.NewValue != null)
                                                                                                                               {
                                                                                                                                 switch (textbox.Mode)
                                                                                                                                 {
                                                                                                                                   case ValidataType.IP:
                                                                                                                                   case ValidataType.MAC:
                                                                                                                                     string tmpValue = e.NewValue.ToString();
                                                                                                                                     if (string.IsNullOrWhiteSpace(tmpValue))
                                                                                                                                     {
                                                                                                                                       textbox.PartBoxDic.Values.ToList().ForEach(c => { c.Text = string.Empty; });
                                                                                                                                     }
                                                                                                                                     else
                                                                                                                                     {
                                                                                                                                       string[] strArry = tmpValue.Split(new string[] { textbox.Unit }, StringSplitOptions.RemoveEmptyEntries);
                                                                                                                                       if (strArry != null && strArry.Length > 1)
                                                                                                                                       {
                                                                                                                                         for (int i = 0; i < textbox.GroupCount; i++)
                                                                                                                                           if (textbox.PartBoxDic.ContainsKey(i) && strArry.Length > i) textbox.PartBoxDic[i].Text = strArry[i];
                                                                                                                                       }
                                                                                                                                     }
                                                                                                                                     break;    
                                                                                                                                 }
                                                                                                                               }
                                                                                                                             }
                                                                                                                           }
                                                                                                                         }));

    /// <summary>
    /// Min and Max are used in OnTextChanged to clamp numeric text that fails the pattern but
    /// parses as an int.
    /// </summary>
    public static readonly DependencyProperty MinProperty = DependencyProperty.Register("Min", typeof(int), typeof(ValidateTextBox), new PropertyMetadata(0));

    public static readonly DependencyProperty MaxProperty = DependencyProperty.Register("Max", typeof(int), typeof(ValidateTextBox), new PropertyMetadata(int.MaxValue));

    public static readonly DependencyProperty IconVisibilityProperty = DependencyProperty.Register("IconVisibility", typeof(Visibility), typeof(ValidateTextBox), new PropertyMetadata(Visibility.Collapsed));
    #endregion
    /// <summary>
    /// The dictionary exists from construction, so the Value callback and key handling can test it
    /// before any template is applied.
    /// </summary>
    public ValidateTextBox()
    {
      PartBoxDic = new Dictionary<int, PartTextBox>();
      Loaded += ValidateTextBox_Loaded;
    }
    private Dictionary<ValidataType, string> m_RegexDic;

    private void ValidateTextBox_Loaded(object sender, RoutedEventArgs e)
    {
      // Unhooking makes this body run only on the first Loaded, even if the control is later
      // reattached to the tree.
      Loaded -= ValidateTextBox_Loaded;
      if (!DesignerProperties.GetIsInDesignMode(this))
      {
        string strValue = Value;
        if (TextLength > 0)
        {
          if (Mode == ValidataType.Numeric || Mode == ValidataType.SNumeric || Mode == ValidataType.Float)
          {
            // PadLeft fills out to TextLength characters. TextLength 5 gives "99999" and Max
            // 99999; TextLength 10 gives 9999999999, which is above int.MaxValue and is clamped.
            string maxBar = "9".PadLeft(TextLength, '9');
            ulong val = ulong.Parse(maxBar);
            this.Max = (val > int.MaxValue) ? int.MaxValue : (int)val;
          }
        }

        switch (Mode)
        {
          case ValidataType.IP:
          case ValidataType.MAC:
            if (string.IsNullOrWhiteSpace(strValue))
            {
              this.PartBoxDic.Values.ToList().ForEach(c => { c.Text = string.Empty; });
            }
            else
            {
              // Unlike the Value callback, this path rebuilds the sub-boxes through InitPart
              // before filling them.
              string[] strArry = strValue.Split(new string[] { Unit }, StringSplitOptions.RemoveEmptyEntries);
              if (strArry != null && strArry.Length > 1)
              {
                this.InitPart();
                for (int i = 0; i < GroupCount; i++)
                  if (PartBoxDic.ContainsKey(i) && strArry.Length > i) PartBoxDic[i].Text = strArry[i];
              }
            }
            break;
        }
      }

    }

    /// <summary>
    /// Looked up by template part name through CommHelper.GetWidget on each access. InitPart treats
    /// a null result as nothing to build.
    /// </summary>
    protected Grid Panel { get { return CommHelper.GetWidget<Grid>(this, "PART_Panel"); } }

    protected Path DisplayPath { get { return CommHelper.GetWidget<Path>(this, "PART_ICON"); } }


    /// <summary>
    /// Built on first access and then reused. Numeric, NumericStr, SNumeric and Float are
    /// string.Format templates: doubled braces become literal quantifier braces, {0} takes
    /// TextLength - 1 and {1} takes Precision. The IP, MAC and SubNetMask patterns accept an
    /// underscore in every character position.
    /// </summary>
    public Dictionary<ValidataType, string> RegexDic
    {
      get
      {
        if (m_RegexDic == null)
        {
          m_RegexDic = new Dictionary<ValidataType, string>();
          m_RegexDic.Add(ValidataType.None, string.Empty);
          // The first IP group allows 1 to 223, while the later groups, and every SubNetMask
          // group, allow 0 to 255.
          m_RegexDic.Add(ValidataType.IP, @"^([1-9_]|[1-9_][\d_]|[1_][\d_]{2}|[2_]([0-1_][\d_]|[2_][0-3_]))(\.([\d_]|[1-9_][\d_]|[1_][\d_]{2}|[2_]([0-4_][\d_]|[5_][0-5_]))){3}$");
          // Four groups of zero to two hex digits joined by hyphens.
          m_RegexDic.Add(ValidataType.MAC, @"^([0-9a-fA-F_]{0,2})(-([0-9a-fA-F_]{0,2})){3}$");
          m_RegexDic.Add(ValidataType.SubNetMask, @"^([\d_]|[1-9_][\d_]|[1_][\d_]{2}|[2_]([0-4_][\d_]|[5_][0-5_]))(\.([\d_]|[1-9_][\d_]|[1_][\d_]{2}|[2_]([0-4_][\d_]|[5_][0-5_]))){3}$");
          // With TextLength 3 this becomes ^(0?|[1-9]\d{0,2})$, which accepts the empty string, 0,
          // or 1 to 999 without leading zeros.
          m_RegexDic.Add(ValidataType.Numeric, @"^(0?|[1-9]\d{{0,{0}}})$");
          m_RegexDic.Add(ValidataType.NumericStr, @"^([0-9]\d{{0,{0}}})$");
          // Also accepts a lone minus sign, so a negative number can be typed one character at a
          // time.
          m_RegexDic.Add(ValidataType.SNumeric, @"^([-0]?|-?[1-9]\d{{0,{0}}})$");
          // With TextLength 3 and Precision 2 this accepts text such as -12.5, 0., -0.05 and the
          // empty string.
          m_RegexDic.Add(ValidataType.Float, @"^(([-0]?|-?[1-9]\d{{0,{0}}}|-0)(\.\d{{0,{1}}})?)$");
        }
        return m_RegexDic;
      }
    }

    /// <summary>
    /// Sub-boxes keyed by their index, which is also stored in each box's Tag; InitPart clears and
    /// refills it.
    /// </summary>
    public Dictionary<int, PartTextBox> PartBoxDic { get; private set; }

    public ValidataType Mode
    {
      get { return (ValidataType)GetValue(ModeProperty); }
      set { SetValue(ModeProperty, value); }
    }

    public int Precision
    {
      get { return (int)GetValue(PrecisionProperty); }
      set { SetValue(PrecisionProperty, value); }
    }

    public int TextLength
    {
      get { return (int)GetValue(TextLengthProperty); }
      set { SetValue(TextLengthProperty, value); }
    }

    public string Unit
    {
      get { return (string)GetValue(UnitProperty); }
      set { SetValue(UnitProperty, value); }
    }
    public int GroupCount
    {
      get { return (int)GetValue(GroupCountProperty); }
      set { SetValue(GroupCountProperty, value); }
    }
    public string Value
    {
      get { return (string)GetValue(ValueProperty); }
      set { SetValue(ValueProperty, value); }
    }

    public int Min
    {
      get { return (int)GetValue(MinProperty); }
      set { SetValue(MinProperty, value); }
    }

    public int Max
    {
      get { return (int)GetValue(MaxProperty); }
      set { SetValue(MaxProperty, value); }
    }
    public Visibility IconVisibility
    {
      get { return (Visibility)GetValue(IconVisibilityProperty); }
      set { SetValue(IconVisibilityProperty, value); }
    }

    public static readonly DependencyProperty DisplayProperty =
     DependencyProperty.Register("Display", typeof(DisplayType), typeof(ValidateTextBox), new PropertyMetadata(DisplayType.Normal));

    public DisplayType Display
    {
      get { return (DisplayType)GetValue(DisplayProperty); }
      set { SetValue(DisplayProperty, value); }
    }

    /// <summary>
    /// In IP and MAC mode the focused sub-box is found and its Tag gives its index. Tab moves focus
    /// to the next box, Backspace or Left at the start moves to the previous one, and Right at the
    /// end moves to the next. Focus changes are queued at Render priority, so the current key
    /// finishes in the box that received it.
    /// </summary>
    protected override void OnPreviewKeyDown(System.Windows.Input.KeyEventArgs e)
    {
      base.OnPreviewKeyDown(e);
      switch (Mode)
      {
        case ValidataType.IP:
        case ValidataType.MAC:
          var partTextbox = this.PartBoxDic.Values.ToList().Find(c => { return c.IsFocused; });
          if (partTextbox != null)
          {
            int curRebindId = (int)partTextbox.Tag;
            switch (e.Key)
            {
              case System.Windows.Input.Key.Tab:
                if (PartBoxDic.ContainsKey(curRebindId + 1))
                  Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Render, new Action(() => { PartBoxDic[curRebindId + 1].Focus(); }));
                break;
              case System.Windows.Input.Key.Back:
              case System.Windows.Input.Key.Left:
                if (PartBoxDic[curRebindId].SelectionStart == 0)
                {
                  if (PartBoxDic.ContainsKey(curRebindId - 1))
                    Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Render, new Action(() => { PartBoxDic[curRebindId - 1].Focus(); }));
                }
                break;
              case System.Windows.Input.Key.Right:
                if (PartBoxDic[curRebindId].SelectionStart == PartBoxDic[curRebindId].Text.Length)
                {
                  if (PartBoxDic.ContainsKey(curRebindId + 1))
                    Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Render, new Action(() => { PartBoxDic[curRebindId + 1].Focus(); }));
                }
                break;
              default:
                break;
            }
          }
          break;
        default:
          // In other modes, every key except Backspace is swallowed once the text, minus any
          // selection that typing would replace, already reaches TextLength. With TextLength 4,
          // "1234" blocks further keys unless part of it is selected.
          if (e.Key != System.Windows.Input.Key.Back)
          {
            if (this.Text.Length - this.SelectedText.Length == this.TextLength)
            {
              e.Handled = true;
            }
          }
          break;
      }
    }

    /// <summary>
    /// Numeric modes publish text that passes Check to Value. Text that fails but parses as an int
    /// is replaced by Min or Max when out of range, and anything else loses its last character.
    /// Each replacement sets Text, which raises this handler again, so the result is checked once
    /// more.
    /// </summary>
    protected override void OnTextChanged(TextChangedEventArgs e)
    {
      base.OnTextChanged(e);
      switch (Mode)
      {
        case ValidataType.Numeric:
        case ValidataType.SNumeric:
        case ValidataType.Float:
          if (Check(Text))
          {
            this.Value = Text;
          }
          else
          {
            if (!string.IsNullOrEmpty(Text))
            {
              int retVal = 0;
              // With TextLength 3 and the default Min 0, typing 1234 fails the pattern, parses,
              // exceeds the Max of 999 set on load, and becomes 999.
              if (int.TryParse(Text, out retVal))
              {
                if (retVal < Min) this.Text = Min.ToString();
                if (retVal > Max) this.Text = Max.ToString();
              }
              else
              {
                this.Text = this.Text.Substring(0, this.Text.Length - 1);
              }
            }

          }
          break;
        default:
          // Other modes reject invalid text by restoring the last accepted Value, then store the
          // resulting text as Value.
          if (!Check(Text)) Text = Value;
          Value = this.Text;
          switch (Mode)
          {
            case ValidataType.IP:
            case ValidataType.MAC:
              if (string.IsNullOrWhiteSpace(this.Value))
              {
                this.PartBoxDic.Values.ToList().ForEach(c => { c.Text = string.Empty; });
              }
              else
              {
                string[] strArry = this.Value.Split(new string[] { Unit }, StringSplitOptions.RemoveEmptyEntries);
                if (strArry != null && strArry.Length > 1)
                {
                  this.InitPart();
                  for (int i = 0; i < GroupCount; i++)
                    if (PartBoxDic.ContainsKey(i) && strArry.Length > i) PartBoxDic[i].Text = strArry[i];
                }
              }
              break;
          }
          // Replacing Text moves the caret, so the caret is put back at the end in a queued call
          // that runs after the current change.
          Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Render,
          new Action(() => { this.SelectionStart = this.Text.Length; }));
          break;
      }
    }
    /// <summary>
    /// Applying the template makes PART_Panel available, so InitPart can build the sub-boxes here.
    /// </summary>
    public override void OnApplyTemplate()
    {
      base.OnApplyTemplate();
      InitPart();
    }

    private void partBox_TextChanged(object sender, TextChangedEventArgs e)
    {
      switch (Mode)
      {
        case ValidataType.IP:
        case ValidataType.MAC:
          string tmpValue = string.Empty;
          if (this.PartBoxDic != null && this.PartBoxDic.Count > 0)
          {
            this.PartBoxDic.Values.ToList().ForEach(c => { tmpValue += string.Format("{0}{1}", c.Text, Unit); });
            Value = tmpValue.Substring(0, tmpValue.Length - 1);
          }
          break;
      }
    }

    /// <summary>
    /// Returns false for null text and true for None and for any mode without a case, SubNetMask
    /// included. The numeric patterns are formatted with the current TextLength and Precision on
    /// every call.
    /// </summary>
    public bool Check(string text)
    {
      bool retVal = false;
      if (text != null)
      {
        switch (Mode)
        {
          case ValidataType.IP:
            retVal = Regex.IsMatch(text, RegexDic[ValidataType.IP]);
            break;
          case ValidataType.MAC:
            retVal = Regex.IsMatch(text, RegexDic[ValidataType.MAC]);
            break;
          case ValidataType.Numeric:
            retVal = Regex.IsMatch(text,
                                         string.Format(RegexDic[ValidataType.Numeric],
                                                       TextLength - 1));
            break;
          case ValidataType.NumericStr:
            retVal = Regex.IsMatch(text,
                                         string.Format(RegexDic[ValidataType.NumericStr],
                                                       TextLength - 1));
            break;
          case ValidataType.SNumeric:
            retVal = Regex.IsMatch(text,
                                         string.Format(RegexDic[ValidataType.SNumeric],
                                                       TextLength - 1));
            break;
          case ValidataType.Float:
            retVal = Regex.IsMatch(text,
                                         string.Format(RegexDic[ValidataType.Float],
                                                       TextLength - 1,
                                                       Precision));
            break;
          case ValidataType.None:
          default:
            retVal = true;
            break;
        }
      }
      return retVal;
    }

    /// <summary>
    /// Does nothing until PART_Panel exists, or when Mode is neither IP nor MAC. Otherwise it
    /// discards the old children and boxes and lays out alternating columns: odd i adds a
    /// star-width sub-box, even i a 10-unit separator TextBlock. GroupCount 4 gives 7 columns, with
    /// boxes in columns 0, 2, 4 and 6 (tags 0 to 3) and separators in 1, 3 and 5.
    /// </summary>
    private void InitPart()
    {
      //clear
      if (Panel != null)
      {
        if (Mode == ValidataType.IP || Mode == ValidataType.MAC)
        {
          Panel.Children.Clear();
          PartBoxDic.Clear();
          Panel.ColumnDefinitions.Clear();
          int intTag = 0;
          for (int i = 1; i <= GroupCount + GroupCount - 1; i++)
          {
            ColumnDefinition columnDef = new ColumnDefinition();
            Panel.ColumnDefinitions.Add(columnDef);
            if (i % 2 != 0)
            {
              PartTextBox partBox = new PartTextBox();
              partBox.IsTabStop = true;
              partBox.Tag = intTag;
              partBox.TabIndex = i;
              partBox.Margin = new Thickness(3, 0, 3, 0);
              partBox.HorizontalContentAlignment = HorizontalAlignment.Center;
              partBox.TextChanged += new TextChangedEventHandler(partBox_TextChanged);
              // In IP mode only the first box gets Max 255, while MAC boxes hold two hex
              // characters.
              if (this.Mode == ValidataType.IP && i == 1) partBox.Max = 255;
              if (this.Mode == ValidataType.MAC)
              {
                partBox.TextLength = 2;
                partBox.UseHex = true;
              }
              columnDef.Width = new GridLength(1, GridUnitType.Star);
              Panel.Children.Add(partBox);
              PartBoxDic.Add(intTag, partBox);
              Grid.SetColumn(partBox, i - 1);
              intTag++;
            }
            else
            {
              TextBlock unit = new TextBlock();
              unit.HorizontalAlignment = HorizontalAlignment.Center;
              unit.Text = this.Unit;
              columnDef.Width = new GridLength(10);
              Panel.Children.Add(unit);
              Grid.SetColumn(unit, i - 1);
            }
            // Linking reruns after every column, so the links are complete once the loop ends.
            // Each box points to the boxes with tags one lower and one higher, and the end boxes
            // have only one neighbour.
            foreach (var kv in PartBoxDic)
            {
              int preTag = kv.Key - 1;
              int nextTag = kv.Key + 1;
              if (PartBoxDic.ContainsKey(preTag))
              {
                kv.Value.PreBox = PartBoxDic[preTag];
              }
              if (PartBoxDic.ContainsKey(nextTag))
              {
                kv.Value.NextBox = PartBoxDic[nextTag];
              }
            }
          }
        }
      }
    }

  }
}
