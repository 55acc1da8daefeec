/*
 * A TPathButton that, on click, opens a Windows Forms picker: a file dialog or a folder dialog,
 * depending on FileMode. Filter and Multiselect are copied onto the file dialog just before it is
 * shown. On OK, the chosen path is stored in Path and passed to CallbackAction if one is set. On
 * Cancel, Path keeps its old value and the callback is skipped.
 */
using System;
using System.Windows;

using System.Windows.Forms;

namespace Selnetix.CustomControl
{
	/// <summary>
	/// 文件选择按钮
	/// </summary>
    public class FileButton : TPathButton
    {
        #region 文件模式
        //文件模式
        public static readonly DependencyProperty FileModeProperty =
            DependencyProperty.Register("FileMode", typeof(FileMode), typeof(FileButton), new PropertyMetadata(FileMode.File, null));

        public FileMode FileMode
        {
            get { return (FileMode)GetValue(FileModeProperty); }
            set { SetValue(FileModeProperty, value); }
        }
        #endregion

        #region 文件选择过滤器
        //文件选择过滤器
        public static readonly DependencyProperty FilterProperty =
            DependencyProperty.Register("Filter", typeof(String), typeof(FileButton), new PropertyMetadata(String.Empty));

        public String Filter
        {
            get { return (String)GetValue(FilterProperty); }
            set { SetValue(FilterProperty, value); }
        }
        #endregion

        #region 多选
        //多选
        public static readonly DependencyProperty MultiselectProperty =
            DependencyProperty.Register("Multiselect", typeof(Boolean), typeof(FileButton), new PropertyMetadata(false, null));

        public Boolean Multiselect
        {
            get { return (Boolean)GetValue(MultiselectProperty); }
            set { SetValue(MultiselectProperty, value); }
        }
        #endregion

        /// <summary>
        /// Path is a plain CLR property, not a dependency property, so bindings get no change
        /// notice. It starts as null and holds the last picked path.
        /// </summary>
        public String Path { get; set; }

        /// <summary>
        /// The callback is invoked synchronously, on the UI thread, after the dialog closes.
        /// </summary>
        public Action<String> CallbackAction { get; set; }
        
        /// <summary>
        /// 打开文件
        /// </summary>
        private void OpenFile()
        {
            OpenFileDialog _OpenFile = new OpenFileDialog();
            // Filter must use the dialog's description|pattern pairs, e.g. "Text|*.txt|All|*.*". A
            // malformed string makes this setter throw, and the empty default shows all files.
            _OpenFile.Filter = Filter;
            _OpenFile.Multiselect = Multiselect;

            if (_OpenFile.ShowDialog() == DialogResult.OK)
            {
                // With Multiselect on, FileName holds only the first selected file, so any other
                // selected names are never read here.
                Path = _OpenFile.FileName;

                if (CallbackAction != null)
                    CallbackAction(Path);
            }
        }

        /// <summary>
        /// 打开目录
        /// </summary>
        private void OpenDirectory()
        {
            FolderBrowserDialog _OpenFolder = new FolderBrowserDialog();

            if (_OpenFolder.ShowDialog() == DialogResult.OK)
            {
                Path = _OpenFolder.SelectedPath;

                if (CallbackAction != null)
                    CallbackAction(Path);
            }
        }
		
		/// <summary>
		/// 点击
		/// </summary>
        protected override void OnClick()
        {
            // A FileMode value other than File or Directory makes a click do nothing.
            switch (FileMode)
            {
                case FileMode.File:
                    OpenFile();
                    break;
				
                case FileMode.Directory:
                    OpenDirectory();
                    break;
            }
        }
    }
}
