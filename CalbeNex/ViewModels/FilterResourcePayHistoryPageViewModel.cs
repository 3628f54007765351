/*
 * Holds the filter and sort choices for a resource pay history list: division, pay dates, wage,
 * expense and pay-total ranges, check number and sort column. Text bound to the numeric entries
 * goes through EntryTextValidation.AllowNumeric and SetNumericProperty, while the division and
 * sort column setters ignore null or empty input. The constructor fills the inherited
 * SelectionList from the signed-in user's division items. DivisionCommand opens a SelectionPage on
 * this view model, and SortByCommand asks the host for sortable columns before opening the sort
 * page. ClearCommand resets one field chosen by a lowercase key.
 */
using Matcha.BackgroundService;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Members such as SelectionList, IsBusy, TitleName, SelectedSortBy and SortColumnMethod come
    /// from BaseListViewModel.
    /// </summary>
    public class FilterResourcePayHistoryPageViewModel : BaseListViewModel
    {
        #region Private Fields

        /// <summary>
        /// The SelectedDivision setter keeps _selectedDivision and _division in step, while
        /// ClearData writes both fields directly.
        /// </summary>
        private Models.DropDownItem _selectedDivision;
        private bool _isDivisionVisibile;
        private string _division;
        private ObservableCollection<Models.DropDownItem> _divisionList;

        private string _sortColumnName;
        private string _minPayDate;
        private string _maxPayDate;
        private string _checkAmount;
        private string _wages;
        private string _minWage;
        private string _maxWage;
        private string _expense;
        private string _minExpense;
        private string _maxExpense;
        private string _checkNumber;
        private string _payTotal;
        private string _minPayTotal;
        private string _maxPayTotal;

        private ICommand _sortByCommand;
        private ICommand _divisionCommand;
        private Command<string> _clearCommand;

        #endregion

        #region Public Properties

        public Models.DropDownItem SelectedDivision
        {
            get => _selectedDivision;
            set
            {
                // A null selection is ignored, so the previous division stays selected. Choosing
                // an item also copies its Name into Division.
                if (value is not null)
                {
                    SetProperty(ref _selectedDivision, value);
                    Division = value.Name;
                }
            }
        }
        public bool IsDivisionVisibile
        {
            get => _isDivisionVisibile;
            set
            {
                SetProperty(ref _isDivisionVisibile, value);
            }
        }
        public string Division
        {
            get => _division;
            set
            {
                // Null or empty text is dropped, so a selected item with an empty Name leaves
                // Division at its earlier value. ClearData bypasses this guard to empty the field.
                if (!string.IsNullOrEmpty(value))
                {
                    SetProperty(ref _division, value);
                }
            }
        }

        public ObservableCollection<Models.DropDownItem> DivisionList
        {
            // The list is created empty on first read so bindings never get null, and the setter
            // likewise ignores null.
            get { return _divisionList ?? (_divisionList = new ObservableCollection<Models.DropDownItem>()); }
            set
            {
                if (value is not null)
                {
                    SetProperty(ref _divisionList, value);
                }
            }
        }


        public string SortColumnName
        {
            get { return _sortColumnName; }
            set
            {
                // An empty or null column name is ignored, so once a value is set, this setter can
                // replace it but never clear it.
                if (!string.IsNullOrEmpty(value))
                {
                    SetProperty(ref _sortColumnName, value);
                }
            }
        }

        public string MinPayDate
        {
            get { return _minPayDate; }
            set
            {
                SetProperty(ref _minPayDate, value);
            }
        }

        public string MaxPayDate
        {
            get { return _maxPayDate; }
            set
            {
                SetProperty(ref _maxPayDate, value);
            }
        }

        public string CheckAmount
        {
            get { return _checkAmount; }
            set
            {
                // Null is ignored, but an empty string is stored.
                if (value is not null)
                {
                    SetProperty(ref _checkAmount, value);
                }
            }
        }

        public string Wages
        {
            get { return _wages; }
            set
            {
                // The raw entry text is passed through EntryTextValidation.AllowNumeric, and the
                // inherited SetNumericProperty stores the result. The other wage, expense and
                // pay-total setters follow the same path.
                SetNumericProperty(ref _wages, EntryTextValidation.AllowNumeric(value));
            }
        }

        public string MinWage
        {
            get { return _minWage; }
            set
            {
                SetNumericProperty(ref _minWage, EntryTextValidation.AllowNumeric(value));
            }
        }

        public string MaxWage
        {
            get { return _maxWage; }
            set
            {
                SetNumericProperty(ref _maxWage, EntryTextValidation.AllowNumeric(value));
            }
        }

        public string Expense
        {
            get { return _expense; }
            set
            {
                SetNumericProperty(ref _expense, EntryTextValidation.AllowNumeric(value));
            }
        }

        public string MinExpense
        {
            get { return _minExpense; }
            set
            {
                SetNumericProperty(ref _minExpense, EntryTextValidation.AllowNumeric(value));
            }
        }

        public string MaxExpense
        {
            get { return _maxExpense; }
            set
            {
                SetNumericProperty(ref _maxExpense, EntryTextValidation.AllowNumeric(value));
            }
        }

        public string CheckNumber
        {
            get { return _checkNumber; }
            set
            {
                // Unlike the amount fields, the check number is stored as typed, with no numeric
                // filter.
                SetProperty(ref _checkNumber, value);
            }
        }

        public string PayTotal
        {
            get { return _payTotal; }
            set
            {
                SetNumericProperty(ref _payTotal, EntryTextValidation.AllowNumeric(value));
            }
        }

        public string MinPayTotal
        {
            get { return _minPayTotal; }
            set
            {
                SetNumericProperty(ref _minPayTotal, EntryTextValidation.AllowNumeric(value));
            }
        }

        public string MaxPayTotal
        {
            get { return _maxPayTotal; }
            set
            {
                SetNumericProperty(ref _maxPayTotal, EntryTextValidation.AllowNumeric(value));
            }
        }
        #endregion

        #region Constructor

        public FilterResourcePayHistoryPageViewModel()
        {
            try
            {
                // The session's division items are copied into a new collection. If that list is
                // null, the collection constructor throws, the catch logs the exception, and
                // IsDivisionVisibile keeps its default of false.
                SelectionList = new ObservableCollection<Models.DropDownItem>(App.UserSession.CurrentUserInfo.DivisionDropDownItems);
                // The division choice is shown only when there is something to choose: one item
                // gives false, and two or more give true.
                IsDivisionVisibile = SelectionList.Count > 1;
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        #endregion

        #region Commands

        public ICommand SortByCommand
        {
            get
            {
                // The command is built once and cached, and its can-execute test reports false
                // while IsBusy is true.
                return _sortByCommand ?? (_sortByCommand = new Command((obj) =>
                {
                    // SortColumnMethod gets the request name and a callback. The callback does not
                    // read response; it only sets the title and opens the sort page.
                    SortColumnMethod("GetPayHistoryColumnsToSortRequest", (response) =>
                    {
                        try
                        {
                            TitleName = CultureUtility.GetResxNameByValue("Sort_By");

                            // Navigation is posted to the UI thread, where Xamarin.Forms page
                            // changes have to happen.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                AppNavigationService.NavigateTo(this, new SortByPageViewModel());
                            });
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex, true);
                        }
                        finally
                        {
                            // IsBusy is cleared in finally so that a thrown exception cannot leave
                            // the commands, whose can-execute tests read IsBusy, reporting
                            // themselves unavailable.
                            IsBusy = false;
                        }
                    });
                }, (_) => !IsBusy));
            }
            set { _sortByCommand = value; }
        }

        public ICommand DivisionCommand
        {
            get
            {
                return _divisionCommand ?? (_divisionCommand = new Command((obj) =>
                {
                    try
                    {
                        // The title is set before navigating, so it is already in place when
                        // SelectionPage receives this view model.
                        TitleName = CultureUtility.GetResxNameByValue("Division");
                        AppNavigationService.NavigateTo<FilterResourcePayHistoryPageViewModel>(new SelectionPage(), this);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, true);
                    }
                }, (_) => !IsBusy));
            }
            set { _divisionCommand = value; }
        }

        public Command<string> ClearCommand
        {
            get
            {
                // The command parameter is the lowercase key that ClearData switches on.
                return _clearCommand ?? (_clearCommand = new Command<string>(ClearData));
            }
            set { _clearCommand = value; }
        }

        #endregion


        #region Private Methods

        /// <summary>
        /// Resets the one filter field named by a key such as "minwage" or "sortby". A key that
        /// matches no case, including null, changes nothing, and any exception is logged rather
        /// than rethrown.
        /// </summary>
        private void ClearData(string fieldName)
        {
            try
            {
                switch (fieldName)
                {
                    case "checknumber":
                        CheckNumber = string.Empty;
                        break;
                    case "minwage":
                        MinWage = string.Empty;
                        break;
                    case "maxwage":
                        MaxWage = string.Empty;
                        break;
                    case "minexpense":
                        MinExpense = string.Empty;
                        break;
                    case "maxexpense":
                        MaxExpense = string.Empty;
                        break;
                    case "minpaytotal":
                        MinPayTotal = string.Empty;
                        break;
                    case "maxpaytotal":
                        MaxPayTotal = string.Empty;
                        break;
                    case "division":
                        // SetProperty is called on the fields directly because the
                        // SelectedDivision and Division setters ignore null and empty values and
                        // so could not clear them. The property names are passed so the change is
                        // reported under SelectedDivision and Division.
                        SetProperty(ref _selectedDivision, null, nameof(SelectedDivision));
                        SetProperty(ref _division, string.Empty, nameof(Division));
                        break;
                    case "sortby":
                        // Clearing the sort column resets both the selected item and the two text
                        // forms kept by the base class, and the sort-order key below does the same
                        // for the order.
                        SelectedSortBy = null;
                        SortBy = string.Empty;
                        SortColumnText = string.Empty;
                        break;

                    case "sortorder":
                        SelectedSortOrderBy = null;
                        SortOrderByText = string.Empty;
                        break;


                }

            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }


        #endregion
    }
}
