/*
 * A WPF popup dialog that either creates a new card or edits an existing card record's number,
 * type and remark. The constructor sets the business mode, fills the card-type choices and, in
 * Modify mode with a record, preloads the bound properties from that record and its card object.
 * On OK, Add mode parses the number, builds a Card and asks CardHelper to create it; Modify mode
 * first checks for changes, writes the new values into the card and record, and sends Cmd0x0005.
 * The dialog closes only when a callback reports success; otherwise a message box shows and the
 * dialog stays open.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
namespace Selnetix.YKT.Windows {
    /// <summary>
    /// EditCardInfoDialog.xaml 的交互逻辑
    /// </summary>
    public partial class EditCardInfoDialog : BusinessPopupWindow {
        /// <summary>
        /// modifyRecord is only read in Modify mode; if it is null there, ModifyObject stays null,
        /// so IsChanged returns false and OK does nothing.
        /// </summary>
        public EditCardInfoDialog(BusinessType type, CardInfoRecord modifyRecord = null) {
            this.InitializeComponent();
            base.BusinessType = type;
            CardTypeList = CommHelper.Fill<CardType>();
            if (base.BusinessType == BusinessType.Modify && modifyRecord != null) {
                CurrentRecord = modifyRecord;
                cardTextBox.IsEnabled = false; //卡号不能修改
                ModifyObject = modifyRecord.CardInfo;
                CardNo = modifyRecord.CardNo;
                SelectedCardType = modifyRecord.CardType;
                Remark = modifyRecord.CardInfo.Remark;
            }
        }
        /// <summary>
        /// Holds the record's CardInfo in Modify mode and is null in Add mode; the Modify branch
        /// edits this object in place.
        /// </summary>
        public BaseObject ModifyObject { get; private set; }
        public CardInfoRecord CurrentRecord { get; set; }

        #region 依赖属性

        /// <summary>
        /// The empty default makes an untouched Add dialog fail the number parse and show the
        /// Comm_Key1087 message.
        /// </summary>
        public static readonly DependencyProperty CardNoProperty =
            DependencyProperty.Register("CardNo", typeof(string),
            typeof(EditCardInfoDialog),
            new PropertyMetadata(string.Empty));

        public string CardNo {
            get { return (string)GetValue(CardNoProperty); }
            set { SetValue(CardNoProperty, value); }
        }


        public static readonly DependencyProperty CardTypeListProperty =
            DependencyProperty.Register("CardTypeList", typeof(ObservableCollection<KeyValuePair<CardType, string>>),
            typeof(EditCardInfoDialog),
            new PropertyMetadata(null));

        public ObservableCollection<KeyValuePair<CardType, string>> CardTypeList {
            get { return (ObservableCollection<KeyValuePair<CardType, string>>)GetValue(CardTypeListProperty); }
            set { SetValue(CardTypeListProperty, value); }
        }


        /// <summary>
        /// The default preselects IC as the type in Add mode, because the constructor sets this
        /// property only for Modify.
        /// </summary>
        public static readonly DependencyProperty SelectedCardTypeProperty =
            DependencyProperty.Register("SelectedCardType", typeof(CardType),
            typeof(EditCardInfoDialog),
            new PropertyMetadata(CardType.IC));

        public CardType SelectedCardType {
            get { return (CardType)GetValue(SelectedCardTypeProperty); }
            set { SetValue(SelectedCardTypeProperty, value); }
        }


        public static readonly DependencyProperty RemarkProperty =
            DependencyProperty.Register("Remark", typeof(string),
            typeof(EditCardInfoDialog),
            new PropertyMetadata(string.Empty));


        public string Remark {
            get { return (string)GetValue(RemarkProperty); }
            set { SetValue(RemarkProperty, value); }
        }

        #endregion

        protected override void OnProcessOKClick(object sender, RoutedEventArgs e) {
            switch (base.BusinessType) {
                case CustomControl.BusinessType.Add:
                    ulong cardNo = 0;
                    // The number is stored in its parsed form, so "00123" becomes "123" for both
                    // Name and CardNo; an empty string, non-digit text or a negative value fails
                    // and goes to the else branch.
                    if (ulong.TryParse(CardNo, out cardNo)) {
                        Card newCard = BaseObject.Create(ObjectType.Card) as Card;
                        newCard.Name = cardNo.ToString();
                        newCard.CardNo = cardNo.ToString();
                        newCard.CardType = (int)SelectedCardType;
                        newCard.CardState = 1;
                        newCard.Remark = Remark;
                        // The creation result arrives through the callback, so the dialog is
                        // closed there rather than right after the call, which lets the user
                        // correct the input after an error.
                        CardHelper.Single.CreateCardObject(newCard, (YKTResultCode resultCode, Card oldCard) => {
                            if (resultCode.IsError()) {
                                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key83), LanguageManager.GetString(resultCode)));
                            } else {
                                this.Close();
                            }
                        });
                    } else {
                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1087)));
                    }
                    break;
                case CustomControl.BusinessType.Modify:
                    // With no difference between the card and the form, no command is sent and the
                    // dialog stays open.
                    if (IsChanged(ModifyObject)) {
                        Card modifyCard = ModifyObject as Card;
                        // The shared card object and the displayed record are both updated before
                        // the command is sent; a failed send restores their previous values.
                        var prevCardNo = modifyCard.CardNo;
                        var prevCardType = modifyCard.CardType;
                        var prevRemark = modifyCard.Remark;
                        // The record's own number and type are saved as well, because it is
                        // changed alongside the card and must be rolled back with it.
                        var prevRecordCardNo = CurrentRecord.CardNo;
                        var prevRecordCardType = CurrentRecord.CardType;
                        modifyCard.CardNo = CardNo;
                        modifyCard.CardType = (int)SelectedCardType;
                        modifyCard.Remark = Remark;
                        CurrentRecord.CardNo = CardNo;
                        CurrentRecord.CardType = SelectedCardType;
                        // A null newObject is treated as failure; ModifyObject already holds the
                        // new values when it is passed, which is why the rollback restores the
                        // saved fields.
                        YKTCmdHelper.Cmd0x0005((BaseObject newObject, YKTResultCode resultCode) => {
                            if (newObject == null) {
                                modifyCard.CardNo = prevCardNo;
                                modifyCard.CardType = prevCardType;
                                modifyCard.Remark = prevRemark;
                                CurrentRecord.CardNo = prevRecordCardNo;
                                CurrentRecord.CardType = prevRecordCardType;
                                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1088), LanguageManager.GetString(resultCode)));
                            } else {
                                this.Close();
                            }
                        }, ModifyObject);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Compares the card's current fields with the bound properties; for example a card Remark
        /// of "a" with a form Remark of "b" returns true, and a null object returns false.
        /// </summary>
        protected override bool IsChanged(BaseObject baseObject) {
            if (baseObject != null) {
                Card card = baseObject as Card;
                return card.CardNo != CardNo ||
                    card.CardType != (int)SelectedCardType ||
                    card.Remark != Remark;
            }
            return false;
        }
    }
}
