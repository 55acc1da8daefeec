/*
 * Reads an Excel sheet into a DataTable and turns each row into a new personnel record under the
 * focus node, then binds that row's card numbers to the new record. btnImport_Click checks its
 * inputs first, then walks the rows one at a time through CommFunction.AsynForeachList. For each
 * row, CheckRow filters it and CreatePersonnel builds the object from localized column names
 * through GetCell, ParseEnum and ParseDate. BindCards then attaches the cards before the next row
 * starts. Rejected and failed rows collect in one shared report shown at the end, and the static
 * BeginImportChanged and EndImportChanged events bracket the whole run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 从 Excel 导入人员到焦点节点。列与 ExportPersonnelDialog 导出的列相同（按本地化列名读取），
    /// 缺少必填项（姓名）或卡号已绑定到他人的行不导入，结束时列出。
    /// </summary>
    public partial class ImportPersonnelDialog : BasePopupWindow
    {
        /// <summary>
        /// Dependency properties backing FilePath, ProgressDescript and ImportEnabled.
        /// ImportEnabled defaults to true, and btnImport_Click clears it only for the length of a
        /// run.
        /// </summary>
        public static readonly DependencyProperty FilePathProperty = DependencyProperty.Register("FilePath", typeof(string), typeof(ImportPersonnelDialog), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty ProgressDescriptProperty = DependencyProperty.Register("ProgressDescript", typeof(string), typeof(ImportPersonnelDialog), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty ImportEnabledProperty = DependencyProperty.Register("ImportEnabled", typeof(bool), typeof(ImportPersonnelDialog), new PropertyMetadata(true));

        /// <summary>
        /// 导入开始（人员列表此时暂停逐条刷新）
        /// </summary>
        public static event EventHandler BeginImportChanged;

        /// <summary>
        /// 导入结束（人员列表此时重新查询一次）
        /// </summary>
        public static event EventHandler EndImportChanged;

        /// <summary>
        /// The focus node may be null. The dialog still opens, and btnImport_Click refuses to
        /// start, with a message, in that case.
        /// </summary>
        public ImportPersonnelDialog(BaseViewNode focusNode)
        {
            InitializeComponent();
            FocusNode = focusNode;
        }

        /// <summary>
        /// 导入到的节点（区域、组织、楼栋、楼层、房间或分组）
        /// </summary>
        public BaseViewNode FocusNode { get; private set; }

        public string FilePath
        {
            get { return (string)GetValue(FilePathProperty); }
            set { SetValue(FilePathProperty, value); }
        }

        public string ProgressDescript
        {
            get { return (string)GetValue(ProgressDescriptProperty); }
            set { SetValue(ProgressDescriptProperty, value); }
        }

        public bool ImportEnabled
        {
            get { return (bool)GetValue(ImportEnabledProperty); }
            set { SetValue(ImportEnabledProperty, value); }
        }

        private void btnBrower_Click(object sender, RoutedEventArgs e)
        {
            // Only the path is taken here. The file is not opened until Import, which is why
            // btnImport_Click checks File.Exists again.
            System.Windows.Forms.OpenFileDialog fileDialog = new System.Windows.Forms.OpenFileDialog();
            fileDialog.Filter = "Excel File|*.xlsx;*.xls";
            fileDialog.Multiselect = false;
            if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                FilePath = fileDialog.FileName;
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnImport_Click(object sender, RoutedEventArgs e)
        {
            // Each failed precondition shows a message and returns before ImportEnabled or any
            // event is touched, so the dialog stays ready for another attempt.
            if (FocusNode == null)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1196));
                return;
            }
            if (string.IsNullOrWhiteSpace(FilePath))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1212));
                return;
            }
            if (!File.Exists(FilePath))
            {
                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1211), FilePath));
                return;
            }

            DataTable dt;
            try
            {
                // A read error is shown with the exception text. A null table gets its own message
                // below.
                dt = NPOIHelper.ImportExceltoDt(FilePath);
            }
            catch (Exception ex)
            {
                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key2994), ex.Message));
                return;
            }
            if (dt == null)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2993));
                return;
            }

            ImportEnabled = false;
            // The bar counts data rows: with 40 rows, Maximum is 40 and Value reaches 40 on the
            // last row.
            progressBar.Maximum = dt.Rows.Count;
            // report and index are captured by both the row callback and the completion callback,
            // which share them across the asynchronous steps.
            StringBuilder report = new StringBuilder();
            int index = 0;
            // The event is static, so every subscriber hears it whichever dialog instance is
            // importing.
            BeginImportChanged?.Invoke(this, EventArgs.Empty);

            // 逐行导入：上一行的添加命令返回后才处理下一行
            CommFunction.AsynForeachList(dt.Rows.Cast<DataRow>().ToList(), (row, nextAction) =>
            {
                // index counts from 1. The third data row gives index 3 in the progress text and
                // sheet row 4 in the report.
                ++index;
                progressBar.Value = index;
                ProgressDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2258), index);
                // 工作表行号：第 1 行为列名
                int sheetRow = index + 1;

                // A rejected row is reported and skipped. nextAction must still be called, or the
                // walk stops and the completion callback never runs.
                string error = CheckRow(row);
                if (error != null)
                {
                    report.AppendLine(string.Format("{0}: {1}", sheetRow, error));
                    nextAction();
                    return;
                }

                // Card numbers are taken before the create call because BindCards needs them once
                // the new personnel comes back.
                List<string> cardNoList = GetCardNoList(row);
                // For a row that passes CheckRow, the next row starts only from inside this
                // callback: either after a create error, or when BindCards finishes its cards.
                PersonnelTreeHelper.Single.CreateNoDistributionPersonnel(CreatePersonnel(row), (resultCode, newPersonnel) =>
                {
                    if (YKTResultCodeHelper.IsError(resultCode))
                    {
                        report.AppendLine(string.Format("{0}: {1}", sheetRow, string.Format(LanguageManager.GetString(CommKey.Comm_Key1141), LanguageManager.GetString(resultCode))));
                        nextAction();
                        return;
                    }
                    // This row's nextAction is handed to BindCards as its finish step, so all of
                    // one row's cards are handled before the next row is checked.
                    BindCards(cardNoList, newPersonnel, nextAction);
                }, FocusNode.Identity, true);
            }, () =>
            {
                // Runs after the last row has called nextAction. ImportEnabled is restored and
                // listeners are told the import ended before the summary appears.
                ImportEnabled = true;
                ProgressDescript = LanguageManager.GetString(CommKey.Comm_Key766);
                EndImportChanged?.Invoke(this, EventArgs.Empty);
                string message = LanguageManager.GetString(CommKey.Comm_Key766);
                if (report.Length > 0)
                {
                    // Report lines look like "5: reason", one per rejected or failed row, placed
                    // under the completion text.
                    message = message + Environment.NewLine + report.ToString();
                }
                MessageBoxEx.ShowDialog(message);
            });
        }

        /// <summary>
        /// 检查一行：姓名必填（同 EditPersonnelDialog），卡号不能已绑定到其他人员。通过时返回 null，否则返回原因
        /// </summary>
        private static string CheckRow(DataRow row)
        {
            // The name column is the only required field. An empty or whitespace-only name rejects
            // the row before its cards are looked at.
            if (string.IsNullOrWhiteSpace(GetCell(row, CommKey.Comm_Key66)))
            {
                return LanguageManager.GetString(CommKey.Comm_Key927);
            }
            // Rejects the row at the first card number that already exists and is bound to
            // someone. An unknown card number, or an existing unbound one, passes.
            foreach (string cardNo in GetCardNoList(row))
            {
                BaseViewNode cardInfoNode = CardHelper.Single.GetCardInfo(cardNo);
                BaseViewNode bindPersonnel = PersonnelTreeHelper.Single.GetBindingPersonnel(cardNo);
                if (cardInfoNode != null && bindPersonnel != null)
                {
                    return string.Format(LanguageManager.GetString(CommKey.Comm_Key1886), cardNo, bindPersonnel.ObjectInfo.Name);
                }
            }
            return null;
        }

        /// <summary>
        /// 卡号列：多个卡号以 "/" 分隔（导出时的写法）
        /// </summary>
        private static List<string> GetCardNoList(DataRow row)
        {
            // Example: "123/ 456 /123/" splits into "123", " 456 " and "123", then trimming and
            // Distinct give ["123", "456"]. An empty cell yields an empty list.
            return GetCell(row, CommKey.Comm_Key67).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(c => c.Trim()).Where(c => c.Length > 0).Distinct().ToList();
        }

        /// <summary>
        /// 按导出的列建人员对象；文本无法识别的枚举、日期、国籍与籍贯保持默认值
        /// </summary>
        private static Personnel CreatePersonnel(DataRow row)
        {
            // Starts from a fresh Personnel, so any field the sheet cannot fill keeps the value
            // BaseObject.Create gave it. That same value is what ParseEnum and ParseDate fall back
            // to.
            Personnel personnel = BaseObject.Create(ObjectType.Personnel) as Personnel;
            personnel.Name = GetCell(row, CommKey.Comm_Key66);
            personnel.PCode = GetCell(row, CommKey.Comm_Key1791);
            personnel.PhoneNumber = GetCell(row, CommKey.Comm_Key90);
            personnel.Sex = ParseEnum(GetCell(row, CommKey.Comm_Key89), personnel.Sex);
            personnel.Email = GetCell(row, CommKey.Comm_Key2610);
            personnel.CredentialsType = ParseEnum(GetCell(row, CommKey.Comm_Key91), personnel.CredentialsType);
            personnel.CredentialsNum = GetCell(row, CommKey.Comm_Key92);

            string nationality = GetCell(row, CommKey.Comm_Key93);
            string nativePlace = GetCell(row, CommKey.Comm_Key94);
            // Nationality is matched by display name, and native place is searched only among that
            // nationality's regions. An unknown nationality leaves both unset; a known one with an
            // unmatched region sets only Nationality.
            if (LocationHelper.Single.NationlityDic != null)
            {
                foreach (KeyValuePair<int, LocationInfo> item in LocationHelper.Single.NationlityDic)
                {
                    if (item.Value.Name == nationality)
                    {
                        personnel.Nationality = item.Key;
                        LocationInfo region = item.Value.Items.Find(c => c.Name == nativePlace);
                        if (region != null)
                        {
                            personnel.NativePlace = region.ID;
                        }
                        // Stops at the first nationality whose name matches.
                        break;
                    }
                }
            }

            personnel.Nation = ParseEnum(GetCell(row, CommKey.Comm_Key95), personnel.Nation);
            personnel.Birthday = ParseDate(GetCell(row, CommKey.Comm_Key2602), personnel.Birthday);
            personnel.PoliticalStatus = ParseEnum(GetCell(row, CommKey.Comm_Key2604), personnel.PoliticalStatus);
            personnel.Household = ParseEnum(GetCell(row, CommKey.Comm_Key2605), personnel.Household);
            personnel.RegisteredResidence = GetCell(row, CommKey.Comm_Key2606);
            personnel.IssuingAuthority = GetCell(row, CommKey.Comm_Key2607);
            personnel.Education = ParseEnum(GetCell(row, CommKey.Comm_Key2608), personnel.Education);
            personnel.AcademicDegree = ParseEnum(GetCell(row, CommKey.Comm_Key2609), personnel.AcademicDegree);
            personnel.GraduateTime = ParseDate(GetCell(row, CommKey.Comm_Key2603), personnel.GraduateTime);
            personnel.GraduateSchool = GetCell(row, CommKey.Comm_Key2611);
            personnel.Location = GetCell(row, CommKey.Comm_Key2612);
            personnel.Remark = GetCell(row, CommKey.Comm_Key193);
            return personnel;
        }

        /// <summary>
        /// 把卡号绑定到新建的人员：库中没有的卡号新建（同 EditPersonnelDialog），已有的未绑定卡号直接绑定。
        /// 失败只记日志，不影响已导入的人员
        /// </summary>
        private static void BindCards(List<string> cardNoList, Personnel newPersonnel, Action finishAction)
        {
            // Cards are handled one at a time. Every branch below ends by calling nextAction, so
            // the walk reaches finishAction, which hands control back to the row loop.
            CommFunction.AsynForeachList(cardNoList, (cardNo, nextAction) =>
            {
                BaseViewNode cardNode = CardHelper.Single.GetCardInfo(cardNo);
                ulong tmpCardInt;
                if (cardNode == null)
                {
                    // A new card number must parse as ulong, or it is skipped without a log entry.
                    // Parsing normalizes it, so "00123" is stored as "123" in both Name and
                    // CardNo.
                    if (ulong.TryParse(cardNo, out tmpCardInt))
                    {
                        Card newCardInfo = BaseObject.Create(ObjectType.Card) as Card;
                        newCardInfo.Name = tmpCardInt.ToString();
                        newCardInfo.CardNo = tmpCardInt.ToString();
                        // PersonnelID links the card to the person at creation time, so no
                        // separate bind call follows for new cards.
                        newCardInfo.CardType = 1;
                        newCardInfo.CardState = 2;
                        newCardInfo.Remark = string.Empty;
                        newCardInfo.PersonnelID = newPersonnel.ID;
                        CardHelper.Single.CreateCardObject(newCardInfo, (replyResult, newCard) =>
                        {
                            if (YKTResultCodeHelper.IsError(replyResult))
                            {
                                Log.WriteLog(string.Format("导入人员时创建卡号失败 原因：{0}", LanguageManager.GetString(replyResult)), LogLevel.Error);
                            }
                            nextAction();
                        });
                    }
                    else
                    {
                        nextAction();
                    }
                }
                else
                {
                    // An existing card reaching here was unbound when CheckRow ran, since a bound
                    // one would have rejected the row. It is attached to the new personnel's ID.
                    PersonnelTreeHelper.Single.BindingCardInfo(cardNode.ObjectInfo as Card, newPersonnel.ID, replyResult =>
                    {
                        if (YKTResultCodeHelper.IsError(replyResult))
                        {
                            Log.WriteLog(string.Format("导入人员时绑定卡号失败 原因：{0}", LanguageManager.GetString(replyResult)), LogLevel.Error);
                        }
                        nextAction();
                    });
                }
            }, finishAction);
        }

        /// <summary>
        /// 按本地化列名取单元格文本；没有该列时为空串
        /// </summary>
        private static string GetCell(DataRow row, ComponentResourceKey key)
        {
            // The header is looked up by its text in the current language. A sheet with headers in
            // another language therefore matches no column: every field reads empty, and CheckRow
            // rejects every row for the missing name.
            string column = LanguageManager.GetString(key);
            if (!row.Table.Columns.Contains(column))
            {
                return string.Empty;
            }
            // A null result from GetData becomes an empty string and surrounding whitespace is
            // trimmed, so callers never see null.
            return (DBHelper.GetData<string>(row[column]) ?? string.Empty).Trim();
        }

        /// <summary>
        /// 导出写的是枚举的本地化文本，这里反查；无匹配时返回默认值
        /// </summary>
        private static T ParseEnum<T>(string text, T defaultValue) where T : struct, Enum
        {
            // Compares the cell text with each enum value's localized text in declaration order
            // and returns the first match. The comparison is exact and case-sensitive.
            foreach (T item in Enum.GetValues(typeof(T)))
            {
                if (LanguageManager.GetString(item) == text)
                {
                    return item;
                }
            }
            return defaultValue;
        }

        /// <summary>
        /// 导出写的是 yyyy-MM-dd 文本；无法解析时返回默认值
        /// </summary>
        private static DateTime ParseDate(string text, DateTime defaultValue)
        {
            DateTime value;
            // DateTime.TryParse uses the current culture. "2001-05-20" parses, while an empty or
            // malformed cell returns defaultValue.
            return DateTime.TryParse(text, out value) ? value : defaultValue;
        }
    }
}
