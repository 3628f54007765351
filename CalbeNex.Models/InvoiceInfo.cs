/*
 * Binds one invoice awaiting approval to a Xamarin.Forms view. Each of the four consolidation
 * levels gets a derived visibility flag and a row height, so an empty level collapses its row. The
 * chosen approval action is written through SetProperty inherited from ModelBase, while the image
 * choice is a plain auto-property.
 */
using Xamarin.Forms;
using System;
using CalbeNex.Common.Enums;

namespace CalbeNex.Models
{
    public class InvoiceInfo : ModelBase
    {
        public string InvoiceNumber { get; set; }
        public string InvoiceAmount { get; set; }
        public string Division { get; set; }
        public string ConsolidationLevel1 { get; set; }
        public string ConsolidationLevel2 { get; set; }
        public string ConsolidationLevel3 { get; set; }
        public string ConsolidationLevel4 { get; set; }
        public string ConsolidatedInvoiceDate { get; set; }
        public int? DivisionID { get; set; }
        public int ConsolidatedInvoiceID { get; set; }
        public string BusinessUnit { get; set; }
        public int? ApprovalStepID 
        { get; set; }
        /// <summary>
        /// A level counts as visible only when its text is neither null nor empty, so a string of
        /// spaces still counts as visible.
        /// </summary>
        public bool ConsolidationLevel1Visibility { get { return !String.IsNullOrEmpty(ConsolidationLevel1); } }
        public bool ConsolidationLevel2Visibility { get { return !String.IsNullOrEmpty(ConsolidationLevel2); } }
        public bool ConsolidationLevel3Visibility { get { return !String.IsNullOrEmpty(ConsolidationLevel3); } }
        public bool ConsolidationLevel4Visibility { get { return !String.IsNullOrEmpty(ConsolidationLevel4); } }
        public GridLength ConsolidationLevel1Height { 
            get {
                if (!ConsolidationLevel1Visibility)
                {
                    // The integer 0 converts implicitly to an absolute GridLength of zero, which
                    // collapses the row, while GridLength.Auto sizes the row to its content. For
                    // example, ConsolidationLevel1 null gives 0 and "A" gives Auto.
                    return 0;
                }
                return GridLength.Auto;
            }
        }
        public GridLength ConsolidationLevel2Height { 
            get {
                if (!ConsolidationLevel2Visibility)
                {
                    return 0;
                }
                return GridLength.Auto;
            }
        }
        public GridLength ConsolidationLevel3Height { 
            get {
                if (!ConsolidationLevel3Visibility)
                {
                    return 0;
                }
                return GridLength.Auto;
            }
        }
        public GridLength ConsolidationLevel4Height { 
            get {
                if (!ConsolidationLevel4Visibility)
                {
                    return 0;
                }
                return GridLength.Auto;
            }
        }
        public ApprovalActionType SelectedImageSource { get; set; }
        private ApprovalActionType _selectedActionType;
        /// <summary>
        /// Writes go through SetProperty with the backing field, unlike SelectedImageSource above,
        /// which assigns plainly.
        /// </summary>
        public ApprovalActionType SelectedActionType { get 
            {
                return _selectedActionType;
            } set 
            {
                SetProperty(ref _selectedActionType, value);
            }
        }
    }
}
