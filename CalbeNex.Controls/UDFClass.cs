/*
 * Carries one dropdown field's state into whatever handles the tap command, since each combo box
 * passes its own instance as the command parameter. It holds the field ID, the option list and a
 * back-reference to the control that built it. Setting SelectedItem copies the chosen option into
 * the shared combo box text and into the matching UDFEditList item. Both commands only run the
 * control's NavigateToBackCommand. UdfControl must be assigned before a non-null SelectedItem is
 * set.
 */
using System.Collections.Generic;
using System.Linq;
using CalbeNex.Models;
using Xamarin.Forms;

namespace CalbeNex.Controls {

    public class UDFClass : ModelBase {

        #region Private Variable Declaration

        private List<DropDownItem> _selectionList;
        private TelnotraUDFListControl _udfControl;
        private DropDownItem _selectedItem;

        #endregion Private Variable Declaration

        #region Public Constructor Creation

        /// <summary>
        /// The ID is the key matched against UserDefinedFields.ID when writing the selection back.
        /// </summary>
        public UDFClass(string id) => DDID = id;

        #endregion Public Constructor Creation

        #region Public properties

        public string DDID { get; set; }

        /// <summary>
        /// Filled from the field's UserDefinedDropDown when the control builds the dropdown.
        /// </summary>
        public List<DropDownItem> SelectionList {
            get => _selectionList;
            set => SetProperty(ref _selectionList, value);
        }

        public TelnotraUDFListControl UdfControl {
            get => _udfControl;
            set => SetProperty(ref _udfControl, value);
        }

        /// <summary>
        /// The setter requires UdfControl, its ComboBox and UDFEditList, or it throws; a null value
        /// only clears the selection. The combo box shows value.Name while the field stores value.Value. StyleId is
        /// reset to DDID so the lookup matches this field even though the shared ComboBox was last
        /// built for another field.
        /// </summary>
        public DropDownItem SelectedItem {
            get => _selectedItem;
            set {
                // The value is stored and change-notified before the null check, so a null clears
                // the selection without touching the field.
                SetProperty(ref _selectedItem, value);
                if (value == null) {
                    return;
                }
                var udfEditList = UdfControl.UDFEditList;
                var udfctrl = this.UdfControl;
                udfctrl.ComboBox.Text = value.Name;
                udfctrl.ComboBox.StyleId = this.DDID;
                var udfFields = udfEditList.Cast<UserDefinedFields>();
                if (udfFields.Any(p => p.ID == udfctrl.ComboBox.StyleId)) {
                    // For example, an item with Name "North Region" and Value "NR" shows "North
                    // Region" while the field stores "NR".
                    udfFields.Where(p => p.ID == udfctrl.ComboBox.StyleId).FirstOrDefault().Value = value.Value;
                }
            }
        }

        /// <summary>
        /// Set by the control to the localized page title.
        /// </summary>
        public string TitleName { get; set; }

        #endregion Public properties

        #region Commands

        /// <summary>
        /// A new Command is created on every read. It runs NavigateToBackCommand only when that
        /// command exists and CanExecute(null) is true.
        /// </summary>
        public Xamarin.Forms.Command SelectedItemCommand => new Xamarin.Forms.Command(() => {
            if (this.UdfControl.NavigateToBackCommand != null) {
                if (this.UdfControl.NavigateToBackCommand.CanExecute(null)) {
                    this.UdfControl.NavigateToBackCommand.Execute(null);
                }
            }
        });

        /// <summary>
        /// Behaves exactly like SelectedItemCommand, with the same null and CanExecute checks
        /// before navigating back.
        /// </summary>
        public Xamarin.Forms.Command GoBackCommand => new Xamarin.Forms.Command(() => {
            if (this.UdfControl.NavigateToBackCommand != null) {
                if (this.UdfControl.NavigateToBackCommand.CanExecute(null)) {
                    this.UdfControl.NavigateToBackCommand.Execute(null);
                }
            }
        });

        #endregion Commands
    }
}
