/*
 * Holds enrollment-wide settings carried by each step response: progress percentage, sign-docs and
 * background flags, and the step and panel lists. It has no constructor, so both lists are null
 * and the numbers 0 until a caller sets them.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace CalbeNex.Models
{
    public class EnrollmentTemplateInfo
    {
        public double PercentageOfProgress { get; set; }
        public bool EnableSignDocs { get; set; }
        public bool IsSignDocsApplicable { get; set; }
        public bool IsBackgroundInfoVisible { get; set; }
        public int BenefitClassID { get; set; }
        public List<EnrollmentPanelInfo> EnrollmentPanelInfoList { get; set; }
        public int EnrollmentStatusID { get; set; }        
        public int CurrentEnrollmentStepID { get; set; }
        public List<EnrollmentStepInfo> EnrollmentStepInfoList { get; set; }
        public bool IsBackgroundInfoFCRAVisible { get; set; }
        public string CountryCode { get; set; }
    }
}
