/*
 * Holds motor vehicle section state: the record being edited, its history list, state options and
 * the page's message strings. Each constructor creates its nested objects, except
 * MotorVehicleHistoryList, which starts null.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class MotorVehicleInfo
    {
        #region Properties
        public int EnrollmentStatusID { get; set; }
        public MemberMotorVehicle MemberMotorVehicle { get; set; }
        /// <summary>
        /// The four message strings are separate, and nothing here combines or clears them.
        /// </summary>
        public string ValidationMessages { get; set; }
        public string InfoMessages { get; set; }
        public string ErrorMessages { get; set; }
        public string WarningMessages { get; set; }
        public bool DisplayConfirmationPopUp { get; set; }
        public List<SelectListItem> StatesList { get; set; }
        public List<MemberMotorVehicle> MotorVehicleHistoryList { get; set; }
        public int ClientID { get; set; }
        public bool VisibleMotorVehicleHistory { get; set; }
       
        #endregion Properties

        #region Constructor
        public MotorVehicleInfo()
        {
            MemberMotorVehicle = new MemberMotorVehicle();
            StatesList = new List<SelectListItem>();
        }
        #endregion Constructor
    }
    /// <summary>
    /// One license record: the owner's ResourceID and ResourceCode, plus the state and license
    /// number as CustomizedField values that the constructor creates.
    /// </summary>
    public class MemberMotorVehicle
    {
        public int MemMVID { get; set; }
        public int ResourceID { get; set; }
        public string ResourceCode { get; set; }
        public CustomizedField State { get; set; }
        public CustomizedField LicenseNumb { get; set; }
        public MemberMotorVehicle()
        {
            LicenseNumb = new CustomizedField();
            State = new CustomizedField();
        }
    }
}
