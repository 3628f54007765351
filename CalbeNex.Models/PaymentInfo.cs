/*
 * Holds the payment and direct deposit setup for a resource's enrollment, and the direct deposit
 * records themselves. Most entry fields are CustomizedField wrappers, not plain values, and
 * numbers come in confirm pairs for account, routing, branch and institution numbers. The lists
 * and dropdown options start empty, while each single CustomizedField stays null until assigned.
 * Mode and display flags such as edit mode, hiding the deposit amount and disabling the add button
 * travel with the data to control the form.
 */
using System;
using System.Collections.Generic;

namespace CalbeNex.Models
{
   public class PaymentInfo
    {
        /// <summary>
        /// Only the collections are created here; every single CustomizedField property, such as
        /// AccountNumber or BankName, starts null.
        /// </summary>
        public PaymentInfo()
        {
            DirectDepositRecords = new List<DirectDeposit>();
            PaymentTypes = new List<SelectListItem>();
            PaymentDistributionTypes = new List<SelectListItem>();
            BankAccountTypes = new List<SelectListItem>();
            CustomizedField = new List<CustomizedField>();
        }

        /// <summary>
        /// Even ID fields such as PaymentTypeID are CustomizedField objects, not ints, so their
        /// value has to be read from that wrapper.
        /// </summary>
        public CustomizedField PaymentTypeID { get; set; }
        public CustomizedField PaymentDistributionTypeID { get; set; }
        public string CurrencyCode { get; set; }
        public string Unit { get; set; }
        public CustomizedField AccountNumber { get; set; }
        /// <summary>
        /// Each number has a Confirm twin for a second entry; nothing in this class checks that the
        /// two match.
        /// </summary>
        public CustomizedField ConfirmAccountNumber { get; set; }
        public CustomizedField RoutingNumber { get; set; }
        public CustomizedField ConfirmRoutingNumber { get; set; }
        /// <summary>
        /// Two direct deposit IDs are carried as plain ints, so an unset one reads zero.
        /// </summary>
        public int DirDepID { get; set; }
        public int DirDepIDNo2 { get; set; }
        public CustomizedField BankName { get; set; }
        public CustomizedField BankAcctTypeID { get; set; }
        public CustomizedField DepositAmt { get; set; }

        /// <summary>
        /// RemainderToAcct is a CustomizedField here but a bool on DirectDeposit, so the two must
        /// be converted between, not copied.
        /// </summary>
        public CustomizedField RemainderToAcct { get; set; }
        /// <summary>
        /// Lower-case name, kept as it stands because callers bind to it by name.
        /// </summary>
        public string warningMessage { get; set; }
        public bool IsPaymentInfoComplete { get; set; }
        public bool IsRemainderAccountVisible { get; set; }
        /// <summary>
        /// Nullable, so it is null when there was no earlier payment type to compare with.
        /// </summary>
        public int? OldPaymentTypeID { get; set; }
        public List<DirectDeposit> DirectDepositRecords { get; set; }
        /// <summary>
        /// The dropdown options are typed as IEnumerable but start as empty List objects, so
        /// callers that need a list must not assume that a value assigned later is one.
        /// </summary>
        public IEnumerable<SelectListItem> PaymentTypes { get; set; }
        public IEnumerable<SelectListItem> PaymentDistributionTypes { get; set; }
        public IEnumerable<SelectListItem> BankAccountTypes { get; set; }
        /// <summary>
        /// The property shares its name with the CustomizedField type, so inside this class that
        /// name means the property; the type is still used for the single fields.
        /// </summary>
        public List<CustomizedField> CustomizedField { get; set; }
        /// <summary>
        /// Branch and institution numbers and their confirm twins follow the same pattern as the
        /// account and routing numbers.
        /// </summary>
        public CustomizedField BranchNumber { get; set; }
        public CustomizedField ConfirmBranchNumber { get; set; }
        public CustomizedField BankingInstitutionNumber { get; set; }
        public CustomizedField ConfirmBankingInstitutionNumber { get; set; }
        public int BenefitClassID { get; set; }
        public int EnrollmentStatusID { get; set; }
        public int ClientID { get; set; }
        /// <summary>
        /// These flags shape the form: edit rights, whether the alert shows, hiding the amount box,
        /// disabling Add, and full or partial edit mode.
        /// </summary>
        public bool IsPaymentTypeChecked { get; set; }
        public bool AllowEditRecords { get; set; }
        public bool ShowErrorMessage { get; set; }
        public string AlertMessage { get; set; }
        public bool HideDepositAmountTB { get; set; }
        public bool DisableAddButton { get; set; }
        public bool IsEditMode { get; set; }
        public bool IsPartialEditMode { get; set; }
        public bool DirectDepositDataExists { get; set; }
        public string PaymentTypeName { get; set; }
        public string PaymentDistributionTypeName{ get; set; }

    }
    /// <summary>
    /// One stored direct deposit record for a resource: bank, account type, numbers, amount and the
    /// remainder flag.
    /// </summary>
    public class DirectDeposit
    {
        public int DirDepID { get; set; }
        public int ResourceID { get; set; }
        public DateTime CreateDt { get; set; }
        public int UserID { get; set; }
        public int LastTouchBy { get; set; }
        public string ResourceCode { get; set; }
        public int DepositTypeID { get; set; }
        public string DepositTypeDesc { get; set; }
        public string BankName { get; set; }
        public int BankAcctTypeID { get; set; }
        public string BankAcctTypeDesc { get; set; }
        public string AcctNum { get; set; }
        public string RoutingNum { get; set; }
        /// <summary>
        /// The amount is a decimal, with FormatedDepositAmount carrying its display text beside it.
        /// </summary>
        public decimal DepositAmt { get; set; }
        /// <summary>
        /// RemainderToAcct is a bool while IsReminderAccount is a string, so the two are separate
        /// fields that the class does not keep in step.
        /// </summary>
        public bool RemainderToAcct { get; set; }
        public bool Active { get; set; }
        public int DirDepIDNo2 { get; set; }
        /// <summary>
        /// Nullable payment and distribution type IDs let a record exist before either is chosen.
        /// </summary>
        public int? PaymentTypeID { get; set; }
        public int? PaymentDistributionTypeID { get; set; }
        public string PaymentDistributionTypeDesc { get; set; }
        public string IsReminderAccount { get; set; }
        public string FormatedDepositAmount { get; set; }
        public string BranchNumber { get; set; }
        public string BankingInstitutionNumber { get; set; }
        public string CompanyCode { get; set; }
        public int ClientID { get; set; }
        /// <summary>
        /// Sent with each record, not once per list.
        /// </summary>
        public int TotalRecords { get; set; }
        public string CurrencyCode { get; set; }

    }
}
