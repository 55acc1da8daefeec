/*
 * Personnel record in plain transport form, with two-way conversion to the Personnel model.
 * Create(string, Personnel) builds it from a model plus a department name, pulling card numbers
 * from CardHelper and encoding the portrait as Base64; Create(Personnel_Http) builds a new model
 * back, decoding the photo and giving it a fresh FaceID. Update writes only a handful of editable
 * fields onto an existing model.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using System;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.YKT.Handler
{
    [Serializable]
    public class Personnel_Http
    {
        public Personnel_Http()
        {
            // Starts empty so a record built for a null person, or for one with no bound cards,
            // still exposes a list.
            CardNoList = new List<string>();
        }
        /// <summary>
        /// ID
        /// </summary>
        public int ID
        {
            get;
            set;
        }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get;
            set;
        }
        /// <summary>
        /// 父级ID
        /// </summary>
        public IdentityGUID Parent
        {
            get;
            set;
        }
        /// <summary>
        /// 部门名称
        /// </summary>
        public string Department
        {
            get;
            set;
        }

        /// <summary>
        /// 性别
        /// </summary>
        public int Sex
        {
            get;
            set;
        }
        /// <summary>
        /// 身份证
        /// </summary>
        public string IDCard
        {
            get;
            set;
        }
        /// <summary>
        /// 电话号
        /// </summary>
        public string PhoneNumber
        {
            get;
            set;
        }
        /// <summary>
        /// 职工号工号
        /// </summary>
        public string PCode
        {
            get;
            set;
        }

        /// <summary>
        /// 位置
        /// </summary>
        public string Location
        {
            get;
            set;
        }

        /// <summary>
        /// 卡ID
        /// </summary>
        public List<string> CardNoList
        {
            get;
            set;
        }

        /// <summary>
        /// 密码
        /// </summary>
        public string Password
        {
            get;
            set;
        }

        /// <summary>
        /// 图片
        /// </summary>
        public string Photo
        {
            get;
            set;
        }


        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get;
            set;
        }

        /// <summary>
        /// 创建数据
        /// </summary>
        /// <param name="dep"></param>
        /// <param name="personnel"></param>
        public static Personnel_Http Create(string dep, Personnel personnel)
        {
            Personnel_Http personnel_Http = new Personnel_Http();
            // A null personnel yields a blank record with ID 0 and an empty card list instead of
            // an exception.
            if (personnel != null)
            {
                personnel_Http.ID = personnel.ID;
                personnel_Http.Name = personnel.Name;
                personnel_Http.Parent = personnel.Parent;
                personnel_Http.Sex = (int)personnel.Sex;
                personnel_Http.IDCard = personnel.CredentialsNum;
                personnel_Http.PhoneNumber = personnel.PhoneNumber;
                personnel_Http.PCode = personnel.PCode;
                personnel_Http.Remark = personnel.Remark;
                personnel_Http.Location = personnel.Location;
                personnel_Http.Password = personnel.Password;
                personnel_Http.Department = dep;
                System.Collections.Generic.List<Card> c = CardHelper.Single.GetBindingCardInfo(personnel.ID);
                // When cards are found the constructor's list is replaced by a new one holding
                // each card number in the returned order; a null result keeps the empty list.
                if (c != null)
                {
                    personnel_Http.CardNoList = new List<string>();
                    foreach (Card card in c)
                    {
                        personnel_Http.CardNoList.Add(card.CardNo);
                    }
                }
                // Portraits of 100 bytes or fewer are treated as absent and leave Photo null; a
                // 100-byte buffer is skipped, a 101-byte one is encoded.
                if (personnel.HeadPortraitBuff != null && personnel.HeadPortraitBuff.Length > 100)
                {
                    personnel_Http.Photo = Convert.ToBase64String(personnel.HeadPortraitBuff);
                }
            }
            return personnel_Http;
        }
        /// <summary>
        /// 转换为SDK数据结构
        /// </summary>
        /// <param name="perH"></param>
        /// <returns></returns>
        public static Personnel Create(Personnel_Http perH)
        {
            Personnel personnel = BaseObject.Create(ObjectType.Personnel) as Personnel;
            // perH must not be null, since its members are read without a check.
            personnel.ID = perH.ID;
            personnel.Name = perH.Name;
            personnel.Parent = perH.Parent;
            // The cast to SexType does no range check, so any integer passes through.
            personnel.Sex = (SexType)perH.Sex;
            personnel.CredentialsNum = perH.IDCard;
            personnel.PhoneNumber = perH.PhoneNumber;
            personnel.PCode = perH.PCode;
            personnel.Remark = perH.Remark;
            personnel.Location = perH.Location;
            personnel.Password = perH.Password;
            // Each conversion gets a new random FaceID, so converting the same record twice gives
            // two different IDs.
            personnel.FaceID = Guid.NewGuid().ToString();
            // A null Photo leaves HeadPortraitBuff untouched; a string that is not valid Base64
            // makes FromBase64String throw FormatException.
            if (perH.Photo != null)
            {
                personnel.HeadPortraitBuff = Convert.FromBase64String(perH.Photo);
            }
            return personnel;
        }

        /// <summary>
        /// Writes only Name, Sex, PhoneNumber, PCode and Remark; the model's parent, ID card,
        /// location and password stay as they were, and a null model is ignored.
        /// </summary>
        public void Update(Personnel personnel)
        {
            if (personnel != null)
            {
                personnel.Name = Name;
                personnel.Sex = (SexType)Sex;
                personnel.PhoneNumber = PhoneNumber;
                personnel.PCode = PCode;
                personnel.Remark = Remark;
            }
        }
    }
}
