/*
 * Shows the line items of one type from a service invoice, with subtotal, tax and total strings
 * computed once in the constructor, and opens a line item's detail page when one is tapped. The
 * constructor copies the invoice details, item list, labels, customer manager, invoice id text and
 * two approval flags into fields. The tap command later bundles them with the tapped item into a
 * ServiceInvoiceLineItem. Whether line item detail is enabled comes from the current user's
 * ServiceInvoiceVetoLine permission.
 */
using System;
using System.Linq;
using System.Windows.Input;
using static CalbeNex.App;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// This is the ViewModel class for  SerivceInvoiceTypeList Page
    /// </summary>
    public class SerivceInvoiceTypeListPageViewModel : BaseListViewModel
    {
        #region Fields
        private CustomPermissionMatrix customPermissionMatrix;
        private string lineItemTypeName;
        private string customerManager;
        private ServiceInvoiceDetailsResponse serviceInvoiceDetails;
        /// <summary>
        /// Invoice id kept as text; it is converted to an int only when a line item is tapped.
        /// </summary>
        private string selectedServiceInvoice;
        /// <summary>
        /// Forwarded as IsFromApproveInvoice in the ServiceInvoiceLineItem built on tap.
        /// </summary>
        private bool isHeaderGridFromApprovServices;
        /// <summary>
        /// Last tapped item; only the tap command writes it.
        /// </summary>
        private LineItem selectedLineItem;
        /// <summary>
        /// Passed to the detail page view model as a separate constructor argument, apart from the
        /// ServiceInvoiceLineItem.
        /// </summary>
        private bool isFromApprovalInvoices;
        #endregion

        #region Constructor
        public SerivceInvoiceTypeListPageViewModel(ServiceInvoiceDetailsResponse serviceInvoiceDetails, System.Collections.Generic.List<LineItem> lineItems, string labelTotal, string labelSubTotal, string lineItemTypeName, string customerManager, string selectedServiceInvoice, bool isHeaderGridFromApprovServices, bool isFromApprovalInvoices)
        {
            // Any exception in these steps is logged, and the assignments after it are skipped, so
            // later totals and the permission flag keep their defaults.
            try
            {
                customPermissionMatrix = UserSession.CurrentUserInfo.CustomPermissionMatrix != null ? UserSession.CurrentUserInfo.CustomPermissionMatrix : null;
                this.serviceInvoiceDetails = serviceInvoiceDetails;
                InvoiceTypeItemSource = lineItems.ToObservableCollection();
                LabelTotal = labelTotal;
                LabelSubTotal = labelSubTotal;
                this.lineItemTypeName = lineItemTypeName;
                this.customerManager = customerManager;
                this.selectedServiceInvoice = selectedServiceInvoice;
                this.isHeaderGridFromApprovServices = isHeaderGridFromApprovServices;
                this.isFromApprovalInvoices = isFromApprovalInvoices;
                // Each total sums one amount over every item, rounds it to 2 decimals, formats it
                // with N2 grouping for the current culture and appends the first item's currency
                // code. For example, 1000.5 + 234.456 = 1234.956 gives "1,234.96". Decimal.Round
                // rounds halves to even, so 2.345 becomes 2.34.
                TaskSubTotal = string.Format("{0} {1}", string.Format("{0:N2}", Decimal.Round(InvoiceTypeItemSource.Sum(x => x.ItemAmount.Value), 2)), InvoiceTypeItemSource.FirstOrDefault().CurrencyCode);
                TaxTotal = string.Format("{0} {1}", string.Format("{0:N2}", Decimal.Round(InvoiceTypeItemSource.Sum(x => x.ItemTax.Value), 2)), InvoiceTypeItemSource.FirstOrDefault().CurrencyCode);
                TaskTotal = string.Format("{0} {1}", string.Format("{0:N2}", Decimal.Round(InvoiceTypeItemSource.Sum(x => x.ItemTotalAmount.Value), 2)), InvoiceTypeItemSource.FirstOrDefault().CurrencyCode);
                IsServiceInvoiceLineItemDetail = customPermissionMatrix.ServiceInvoicesPermissionMatrix.ServiceInvoiceVetoLine;
            }
            catch (Exception exc)
            {
                LoggerService.LogException(exc, true);
            }
        }
        #endregion

        #region Properties
        private System.Collections.ObjectModel.ObservableCollection<LineItem> _invoiceTypeItemSource;
        /// <summary>
        /// get,set  property of InvoiceTypeItemSource
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<LineItem> InvoiceTypeItemSource
        {
            get { return _invoiceTypeItemSource ?? (_invoiceTypeItemSource = new System.Collections.ObjectModel.ObservableCollection<LineItem>()); }
            set { SetProperty(ref _invoiceTypeItemSource, value); }
        }

        private string _labelTotal;
        /// <summary>
        /// get,set  property of LabelTotal
        /// </summary>
        public string LabelTotal
        {
            get { return _labelTotal; }
            set { SetProperty(ref _labelTotal, value); }
        }

        private string _labelSubTotal;
        /// <summary>
        /// get,set  property of LabelSubTotal
        /// </summary>
        public string LabelSubTotal
        {
            get { return _labelSubTotal; }
            set { SetProperty(ref _labelSubTotal, value); }
        }

        private string _taskSubTotal;
        /// <summary>
        /// get,set  property of TaskSubTotal
        /// </summary>
        public string TaskSubTotal
        {
            get { return _taskSubTotal; }
            set { SetProperty(ref _taskSubTotal, value); }
        }

        private string _taxTotal;
        /// <summary>
        /// get,set  property of TaxTotal
        /// </summary>
        public string TaxTotal
        {
            get { return _taxTotal; }
            set { SetProperty(ref _taxTotal, value); }
        }

        private string _taskTotal;
        /// <summary>
        /// get,set  property of TaskTotal
        /// </summary>
        public string TaskTotal
        {
            get { return _taskTotal; }
            set { SetProperty(ref _taskTotal, value); }
        }

        private bool _isServiceInvoiceLineItemDetail;
        /// <summary>
        /// get,set prooerty of _isServiceInvoiceLineItemDetail
        /// </summary>
        public bool IsServiceInvoiceLineItemDetail
        {
            get { return _isServiceInvoiceLineItemDetail; }
            set { SetProperty(ref _isServiceInvoiceLineItemDetail, value); }
        }
        #endregion

        #region Command

        private ICommand _serviceInvoiceListTappedCommand;
        /// <summary>
        /// get,set property of _serviceInvoiceListTappedCommand
        /// </summary>
        public ICommand ServiceInvoiceListTappedCommand
        {
            get
            {
                // The tapped LineItem arrives as the command parameter.
                return _serviceInvoiceListTappedCommand ?? (_serviceInvoiceListTappedCommand = new Command<LineItem>((item) =>
                {
                    try
                    {
                        selectedLineItem = item;
                        // Writes the type name given to this page onto the tapped item before it
                        // is passed on.
                        selectedLineItem.LineItemTypeName = lineItemTypeName;

                        // Convert.ToInt32 turns the stored id text into a number: null gives 0,
                        // and non-numeric text throws FormatException, which the catch logs
                        // instead of navigating.
                        var serviceInvoiceLineItem = new ServiceInvoiceLineItem
                        {
                            SelectedLineItem = selectedLineItem,
                            CustomerManager = customerManager,
                            IsEditTrackCodeLinkVisible = serviceInvoiceDetails.IsEditTrackCodeLinkVisible,
                            IsVetoItemLinkVisible = serviceInvoiceDetails.IsVetoItemLinkVisible,
                            ServiceInvoiceId = Convert.ToInt32(selectedServiceInvoice),
                            IsFromApproveInvoice = isHeaderGridFromApprovServices
                        };
                        // isFromApprovalInvoices goes here as its own argument, while
                        // IsFromApproveInvoice above carries isHeaderGridFromApprovServices.
                        AppNavigationService.NavigateTo(new ServiceInvoiceLineItemDetailPageViewModel(serviceInvoiceLineItem, isFromApprovalInvoices));
                    }
                    catch (Exception exc)
                    {
                        LoggerService.LogException(exc, true);
                    }
                }));
            }
            set
            {
                _serviceInvoiceListTappedCommand = value;
            }
        }

        #endregion
    }
}
