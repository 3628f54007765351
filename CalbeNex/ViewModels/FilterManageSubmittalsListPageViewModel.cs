/*
 * Holds the filter values for a list of requisition submittals and the commands that clear them or
 * open a sort page. The constructor reads App.ApplicationDataViewModel once to decide whether the
 * supplier rate field and the candidate score are shown. ClearCommand takes a lowercase field key
 * and resets only that field. SortByCommand asks the host service for the sortable columns, fills
 * SortByList, sets TitleName and then navigates to SortByPageViewModel. IsBusy is raised for the
 * length of that request and lowered in the response callback.
 */
using Plugin.Fingerprint;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using CalbeNex.Models;
using CalbeNex.CoreServices;
using CalbeNex.Common;
using CalbeNex.Controls;
using System.Diagnostics.CodeAnalysis;
using CalbeNex.Utilities;

namespace CalbeNex.ViewModels
{
    public class FilterManageSubmittalsListPageViewModel : BaseListViewModel
    {
        #region private members

        /// <summary>
        /// Mirrors _interviewed: its setter turns false into 0 and true into 1.
        /// </summary>
        private bool _isToggleInterviewed = false;
        private string _candidateScore;
        /// <summary>
        /// Starts at 0 like an unset toggle; within this class it is only assigned 0 or 1.
        /// </summary>
        private int? _interviewed = 0;
        private string _agreement;
        private string _name;
        private string _proposedBillRate;
        private string _minReqSubSubmitDate;
        private string _maxReqSubSubmitDate;
        private int _requisitionID = 0;
        private string _supplierRateCaption;
        private bool _supplierRateIsVisible;
        private string _agreementCaption;

        private Command<string> _clearCommand;

        #endregion


        #region Public Properties

        public bool IsToggleInterviewed
        {
            get
            {
                return _isToggleInterviewed;
            }
            set
            {
                SetProperty(ref _isToggleInterviewed, value);
                // Keeps Interviewed in step with the switch, so true becomes 1 and false becomes
                // 0. Turning the toggle off therefore also resets Interviewed.
                Interviewed = (_isToggleInterviewed == false) ? 0 : 1;
            }
        }

        public string CandidateScore
        {
            get
            {
                return _candidateScore;
            }

            set
            {
                SetProperty(ref _candidateScore, value);
            }
        }

        /// <summary>
        /// A plain auto-property, so setting it raises no change notification; it is set only once,
        /// in the constructor.
        /// </summary>
        public bool DisplayCandidateScore { get; set; }

        public int? Interviewed
        {
            get
            {
                return _interviewed;
            }

            set
            {
                SetProperty(ref _interviewed, value);
            }
        }

        public string Agreement
        {
            get
            {
                return _agreement;
            }

            set
            {
                SetProperty(ref _agreement, value);
            }
        }
        public string Name
        {
            get
            {
                return _name;
            }

            set
            {
                SetProperty(ref _name, value);
            }
        }

        public string ProposedBillRate
        {
            get
            {
                return _proposedBillRate;
            }

            set
            {
                SetProperty(ref _proposedBillRate, value);
            }
        }

        public string MinReqSubSubmitDate
        {
            get
            {
                return _minReqSubSubmitDate;
            }

            set
            {
                SetProperty(ref _minReqSubSubmitDate, value);
            }
        }

        public string MaxReqSubSubmitDate
        {
            get
            {
                return _maxReqSubSubmitDate;
            }

            set
            {
                SetProperty(ref _maxReqSubSubmitDate, value);
            }
        }

        public int RequisitionID
        {
            get
            {
                return _requisitionID;
            }

            set
            {
                SetProperty(ref _requisitionID, value);
            }
        }

        public string SupplierRateCaption
        {
            get
            {
                return _supplierRateCaption;
            }
            set
            {
                SetProperty(ref _supplierRateCaption, value);
            }
        }

        public bool SupplierRateIsVisible
        {
            get
            {
                return _supplierRateIsVisible;
            }
            set
            {
                SetProperty(ref _supplierRateIsVisible, value);
            }
        }

        public string AgreementCaption
        {
            get
            {
                return _agreementCaption;
            }
            set
            {
                SetProperty(ref _agreementCaption, value);
            }
        }

        #endregion


        #region Constructor
        /// <summary>
        /// If ApplicationDataViewModel is not a FilterSupplierBillRate, the "as" cast yields null
        /// and every field keeps its default, so the supplier rate stays hidden and the candidate
        /// score is not displayed.
        /// </summary>
        public FilterManageSubmittalsListPageViewModel()
        {
            try
            {
                var SupplierBillRateFilter = App.ApplicationDataViewModel as FilterSupplierBillRate;
                if (SupplierBillRateFilter != null)
                {
                    SupplierRateIsVisible = SupplierBillRateFilter.IsVisible;
                    // The caption is copied only when the field is visible, so a hidden field
                    // leaves SupplierRateCaption null.
                    if (SupplierRateIsVisible)
                    {
                        SupplierRateCaption = SupplierBillRateFilter.Caption;
                    }
                    DisplayCandidateScore = SupplierBillRateFilter.DisplayCandidateScore;
                }
            }
            catch(Exception ex)
            {
                // Failures are only logged, so the page is still built with whatever values were
                // set before the exception.
                LoggerService.LogException(ex);
            }
        }
        #endregion

        #region ICommand Implementation
        public Command<string> ClearCommand
        {
            get
            {
                // Created on first read and cached, so bindings share one instance unless the
                // setter replaces it.
                return _clearCommand ?? (_clearCommand = new Command<string>(HandleClearCommand));
            }
            set
            {
                _clearCommand = value;
            }
        }

        ICommand _sortByCommand;
        public ICommand SortByCommand
        {
            get
            {
                // The can-execute predicate reports false while IsBusy is true, so the sort
                // request is not started again while one is outstanding.
                return _sortByCommand ?? (_sortByCommand = new Command((obj) =>
                 {
                     try
                     {
                         GetSortBy();
                     }
                     catch (Exception ex)
                     {
                         LoggerService.LogException(ex);
                     }
                 }, (_) => !IsBusy));
            }
            set
            {
                _sortByCommand = value;
            }
        }

        /// <summary>
        /// IsBusy is raised here but lowered only in the response callback's finally block.
        /// Clearing it depends on the callback running.
        /// </summary>
        void GetSortBy()
        {
            try
            {
                IsBusy = true;

                RequisitionSubmittalColumnsToSortRequest request = new RequisitionSubmittalColumnsToSortRequest();
                request.LoggedonUser = App.UserSession.LoggedonUser;

                // A fresh list replaces the old one before the call, so columns from an earlier
                // request are dropped and not duplicated.
                SortByList = new List<ColumnNamesToSort>();

                ServiceCaller.CallHostService<RequisitionSubmittalColumnsToSortRequest, RequisitionSubmittalColumnsToSortResponse>(request, "GetRequisitionSubmittalColumnsToSortRequest", (response) =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            // Each key/value pair becomes one entry, with the key as SortByName
                            // and the value as SortByValue. Three pairs in ColumnNames give three
                            // list entries, in the order the dictionary enumerates them.
                            foreach (var item in response.ColumnNames)
                            {
                                ColumnNamesToSort obj = new ColumnNamesToSort();
                                obj.SortByName = item.Key;
                                obj.SortByValue = item.Value;
                                SortByList.Add(obj);
                            }

                            // The title is set before the navigation is queued, so the sort page
                            // opens with it already in place.
                            TitleName = CultureUtility.GetResxNameByValue("Sort_By", false);

                            // Navigation is posted to the main thread so the page change happens
                            // on the UI thread, whatever thread runs the callback.
                            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                            {
                               AppNavigationService.NavigateTo(this, new SortByPageViewModel(), false);

                            });
                        }
                        else
                        {
                            // On failure the list stays empty, no navigation happens and the
                            // response is handed to the dialog service to show.
                            DialogService.ShowMessage(response, "");
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                    finally
                    {
                        // Runs on success, failure or exception, so the busy flag is always
                        // cleared once a response arrives.
                        IsBusy = false;
                    }

                });

            }
            catch (Exception ex)
            {
                // Catches errors from building the request or starting the call, before any
                // callback exists.
                LoggerService.LogException(ex);
            }
        }

        #endregion

        #region Private Methods
        private void HandleClearCommand(string fieldName)
        {
            try
            {
                // Keys must match these lowercase strings exactly. A null or unknown key matches
                // no case, so nothing is cleared.
                switch (fieldName)
                {
                    case "candidatescore":
                        CandidateScore = string.Empty;
                        break;
                    // Resets only the number. IsToggleInterviewed keeps its value, so the switch
                    // can still show on while Interviewed is 0.
                    case "interviewed":
                        Interviewed = 0;
                        break;
                    case "agreement":
                        Agreement = string.Empty;
                        break;
                    case "name":
                        Name = string.Empty;
                        break;
                    case "proposedbillrate":
                        ProposedBillRate = string.Empty;
                        break;
                    case "minreqsubsubmitdate":
                        MinReqSubSubmitDate = string.Empty;
                        break;
                    case "maxreqsubsubmitdate":
                        MaxReqSubSubmitDate = string.Empty;
                        break;
                    // Going through the property setter also sets Interviewed to 0, which clears
                    // both values together.
                    case "istoggleinterviewed":
                        IsToggleInterviewed = false;
                        break;
                    // Clears both the selected item and its display text so they cannot disagree.
                    // The sortorder case below does the same for the sort direction.
                    case "sortby":
                        SelectedSortBy = null;
                        SortBy = string.Empty;
                        break;
                    case "sortorder":
                        SelectedSortOrderBy = null;
                        SortOrderByText = string.Empty;
                        break;

                }
            }
            catch(Exception ex)
            {
                // An exception from a property setter is logged, and any fields not yet cleared
                // keep their values.
                LoggerService.LogException(ex);
            }
        }

        #endregion
    }
}
