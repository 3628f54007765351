/*
 * Holds one page of service invoices from an approval filter, along with primary-manager and
 * default-approver names and a RecordCount kept apart from the page's item count. The invoices sit
 * in an ObservableCollection, so a bound list is told of later adds and removals. The two name
 * lists are plain Lists whose items each wrap a single string. The constructor gives all three
 * collections empty instances.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using CalbeNex.Utilities;

namespace CalbeNex.Models
{
    /// <summary>
    /// Service invoice response
    /// </summary>
    public class FilterServiceInvoiceForApprovalResponse : ResponseBase
    {
        /// <summary>
        /// Change notifications come from this collection instance only; assigning a new one
        /// through the setter leaves earlier bindings on the old instance.
        /// </summary>
        private ObservableCollection<ServiceInvoice> serviceInvoices;
        private List<ServicePrimaryManager> servicePrimaryManager;
        private List<ServiceDefaultApprover> serviceDefaultApprover;

        /// <summary>
        /// Defines the FilterServiceInvoiceForApprovalResponse. Initializes a new instance of the FilterServiceInvoiceForApprovalResponse class
        /// </summary>
        public FilterServiceInvoiceForApprovalResponse()
        {
            serviceInvoices = new ObservableCollection<ServiceInvoice>();
            servicePrimaryManager = new List<ServicePrimaryManager>();
            serviceDefaultApprover = new List<ServiceDefaultApprover>();
                
        }

        /// <summary>
        /// Gets/Sets ServiceInvoices
        /// </summary>
        public ObservableCollection<ServiceInvoice> ServiceInvoices
        {
            get
            {
                return serviceInvoices;
            }

            set
            {
                serviceInvoices = value;
            }
        }

        /// <summary>
        /// Gets/Sets ServicePrimaryManager
        /// </summary>
        public List<ServicePrimaryManager> ServicePrimaryManager
        {
            get { return this.servicePrimaryManager; }
            set { this.servicePrimaryManager = value; }
        }

        /// <summary>
        /// Same shape as ServicePrimaryManager: each entry wraps one DefaultApprover name string.
        /// </summary>
        public List<ServiceDefaultApprover> ServiceDefaultApprover
        {
            get { return this.serviceDefaultApprover; }
            set { this.serviceDefaultApprover = value; }
        }

        /// <summary>
        /// Gets/Sets RecordCount
        /// </summary>
        public int RecordCount { get; set; }
    }

    /// <summary>
    /// defines ServicePrimaryManager
    /// </summary>
    public class ServicePrimaryManager
    {
        public string PrimaryManager { get; set; }
    }

    /// <summary>
    /// Defines ServiceDefaultApprover
    /// </summary>
    public class ServiceDefaultApprover
    {
        public string DefaultApprover { get; set; }
    }
}
