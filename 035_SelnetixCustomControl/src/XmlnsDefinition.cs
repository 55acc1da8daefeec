using System.Windows.Markup;

// XAML 可用 xmlns="https://schemas.SELNETIX.com/xaml" 引用本程序集的控件（Selnetix.CustomControl 命名空间）。
[assembly: XmlnsDefinition("https://schemas.SELNETIX.com/xaml", "Selnetix.CustomControl")]
