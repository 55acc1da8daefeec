/*
 * Builds a PersonnelInfoRecord from a tree node. ID, type and name come from node.Data, and the
 * remaining personal, card and attendance fields are copied one by one from the node's Personnel
 * object. A null node yields null.
 */
using System.Windows;
using System.Windows.Controls;
using Selnetix.DataStructure;
using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.YKT.Windows;

namespace Selnetix.LK.PersonnelManager
{
    public static class TemplateHelper
    {

        public static PersonnelInfoRecord ConvertToPersonnelInfo(BaseViewNode node)
        {
            PersonnelInfoRecord record = null;

            if (node != null)
            {
                record = new PersonnelInfoRecord();
                // Precondition: ObjectInfo must be a Personnel. Otherwise the as-cast gives null
                // and the first read of p below throws NullReferenceException.
                Personnel p = node.ObjectInfo as Personnel;

                // Identity and display name come from the node's data, not from the Personnel
                // object.
                record.ID = node.Data.ID;
                record.ObjectType = (ObjectType)node.Data.TypeID;
                record.Name = node.Data.NodeName;
                record.PhoneNumber = p.PhoneNumber;
                record.SexType = p.Sex;
                record.Email = p.Email;
                record.CredentialsType = p.CredentialsType;
                record.CredentialsNum = p.CredentialsNum;
                record.Nationality = p.Nationality;
                record.NativePlace = p.NativePlace;
                record.Nation = p.Nation;
                record.Birthday =p.Birthday;
                record.PoliticalStatus = p.PoliticalStatus;
                record.Household = p.Household;
                record.RegisteredResidence = p.RegisteredResidence;
                record.IssuingAuthority = p.IssuingAuthority;
                record.Education = p.Education;
                record.AcademicDegree = p.AcademicDegree;
                record.GraduateTime = p.GraduateTime;
                record.GraduateSchool = p.GraduateSchool;
                record.Location = p.Location;
                record.Remark = p.Remark;

                // Card password, attendance and class settings are copied along with the personal
                // details.
                record.UseCardPwd = p.UseCardPwd;
                record.UseAttendance = p.UseAttendance;
                record.Password = p.Password;
                record.ClassesID = p.ClassesID;

            }
            return record;
        }
    }


}
