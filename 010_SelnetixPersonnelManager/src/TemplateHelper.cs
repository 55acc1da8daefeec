/*
 * Copies a tree node's identity and the personnel details held in its ObjectInfo into a new
 * PersonnelInfoRecord. The fields are grouped into basic information and the consumption,
 * access-control and attendance pages. A null node yields null.
 */
using Selnetix.YKT.Windows;
using Selnetix.DataStructure;
using Selnetix.CustomControl;

namespace Selnetix.PersonnelManager
{
    public static class TemplateHelper
    {
        public static PersonnelInfoRecord ConvertToPersonnelInfo(BaseViewNode node)
        {
            PersonnelInfoRecord record = null;

            if (node != null)
            {
                // 基本信息
                record = new PersonnelInfoRecord();
                // The node's ObjectInfo must be a Personnel; otherwise personTag is null and the
                // first field read from it throws a NullReferenceException.
                Personnel personTag = node.ObjectInfo as Personnel;

                // ID, object type and name come from node.Data rather than from the Personnel
                // object, so they follow the tree node.
                record.ID = node.Data.ID;
                record.ObjectType = (ObjectType)node.Data.TypeID;

                record.Name = node.Data.NodeName;
                record.PhoneNumber = personTag.PhoneNumber;

                record.SexType = personTag.Sex;
                record.Email = personTag.Email;

                record.CredentialsType = personTag.CredentialsType;
                record.CredentialsNum = personTag.CredentialsNum;

                record.Nationality = personTag.Nationality;
                record.NativePlace = personTag.NativePlace;
                record.Nation = personTag.Nation;

                record.Birthday = personTag.Birthday;
                record.PoliticalStatus = personTag.PoliticalStatus;

                record.Household = personTag.Household;
                record.RegisteredResidence = personTag.RegisteredResidence;
                record.IssuingAuthority = personTag.IssuingAuthority;

                record.Education = personTag.Education;
                record.AcademicDegree = personTag.AcademicDegree;
                record.GraduateTime = personTag.GraduateTime;
                record.GraduateSchool = personTag.GraduateSchool;
                record.Location = personTag.Location;

                record.Remark = personTag.Remark;
                // 消费页面

                record.UseCardPwd = personTag.UseCardPwd;

                // 门禁页面

                record.UseAttendance = personTag.UseAttendance;
                // The password is copied as it is stored on the Personnel object.
                record.Password = personTag.Password;

                // 考勤页面
                record.ClassesID = personTag.ClassesID;
            }

            // Null only when node is null; otherwise every field listed above is filled.
            return record;
        }

    }
}
