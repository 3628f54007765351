/*
 * Base view model for detail pages with a primary tab and a secondary tab, where the secondary tab
 * is chosen from a "more info" popup. Every command leads into the virtual LoadNMIOptionsData
 * hook, which is empty here, so any real loading comes from an override. The commands share
 * currentTab, secondaryTab and the inherited SecondaryClicked, SecondaryCaption and
 * IsMoreInfoPopupVisible state. Picking a tab records it in currentTab, the primary command loads
 * option 0, and the secondary command reloads currentTab. Each command is built on first read,
 * cached, and reports itself unavailable while IsBusy is set.
 */
using System;
using System.Windows.Input;
using CalbeNex.Common.Enums;
using CalbeNex.CoreServices;
using CalbeNex.Models;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class BaseDetailWithTabViewModel : BaseDetailViewModel
    {

        /// <summary>
        /// The tab last picked from the popup; it stays null until the first pick, or until
        /// SecondaryTabCommand copies secondaryTab into it.
        /// </summary>
        public MoreInfoTab currentTab;

        /// <summary>
        /// Fallback for SecondaryTabCommand when no tab has been picked yet; nothing in this class
        /// assigns it.
        /// </summary>
        public MoreInfoTab secondaryTab;

        #region "Commands"

        private ICommand _navigateToMoreInfoPageCommand;
        public ICommand NavigateToMoreInfoPageCommand
        {
            get
            {
                // The command parameter is the tab picked in the popup; the command object is
                // created once and kept, and the setter can swap it out.
                return _navigateToMoreInfoPageCommand ?? (_navigateToMoreInfoPageCommand = new Command<MoreInfoTab>((MoreInfoTab selectedTab) =>
                    {
                        try
                        {
                            // Picking the tab that is already current and shown reloads nothing and
                            // only closes the popup; the null check comes first so the TabID
                            // comparison never reads a null tab.
                            if (currentTab == null || selectedTab.TabID != currentTab.TabID || !SecondaryClicked)
                            {
                                // Loading runs before currentTab, the caption and SecondaryClicked
                                // change, so if it throws, the old tab stays current and the jump
                                // to the catch also leaves the popup open.
                                LoadNMIOptionsData(selectedTab.TabID);
                                currentTab = selectedTab;
                                SecondaryCaption = selectedTab.TabCaption;
                                SecondaryClicked = true;
                            }
                            // Reached whether or not a reload happened, so picking the tab already
                            // shown just dismisses the popup.
                            IsMoreInfoPopupVisible = false;
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                    }, (MoreInfoTab obj) => { return !IsBusy; }));
            }
            set
            {
                _navigateToMoreInfoPageCommand = value;
            }
        }

        private ICommand _primaryTabCommand;
        public ICommand PrimaryTabCommand
        {
            get
            {
                return _primaryTabCommand ?? (_primaryTabCommand = new Command((obj) =>
                    {
                        try
                        {
                            // Option 0 stands for the primary tab, since SecondaryTabCommand only
                            // loads IDs above 0. currentTab is kept, so going back to the
                            // secondary tab reloads the same one.
                            LoadNMIOptionsData(0);
                            SecondaryClicked = false;
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                    }, (obj) => { return !IsBusy; }));
            }
            set
            {
                _primaryTabCommand = value;
            }
        }

        private ICommand _secondaryTabCommand;
        public ICommand SecondaryTabCommand
        {
            get
            {
                return _secondaryTabCommand ?? (_secondaryTabCommand = new Command((obj) =>
                    {
                        try
                        {
                            if (currentTab == null)
                            {
                                currentTab = secondaryTab;
                            }
                            // With no tab at all, or an ID of 0 or below, nothing loads and
                            // SecondaryClicked keeps its previous value.
                            if (currentTab != null && currentTab.TabID > 0)
                            {
                                LoadNMIOptionsData(currentTab.TabID);
                                SecondaryClicked = true;
                            }
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                    }, (obj) => { return !IsBusy; }));
            }
            set
            {
                _secondaryTabCommand = value;
            }
        }

        private ICommand _moreTabsCloseCommand;
        public ICommand MoreTabsCloseCommand
        {
            get
            {
                return _moreTabsCloseCommand ?? (_moreTabsCloseCommand = new Command((obj) =>
                {
                    IsMoreInfoPopupVisible = false;
                }, (obj) => { return !IsBusy; }));
            }
            set
            {
                _moreTabsCloseCommand = value;
            }
        }

        private ICommand _moreTabsOpenCommand;
        public ICommand MoreTabsOpenCommand
        {
            get
            {
                return _moreTabsOpenCommand ?? (_moreTabsOpenCommand = new Command((obj) =>
                {
                    IsMoreInfoPopupVisible = true;
                }, (obj) => { return !IsBusy; }));
            }
            set
            {
                _moreTabsOpenCommand = value;
            }
        }

        #endregion "Commands"

        #region Constructor

        public BaseDetailWithTabViewModel() : base()
        {

        }

        #endregion Constructor

        /// <summary>
        /// Receives a tab ID, or 0 for the primary tab; it does nothing here, so without an
        /// override the commands only change the tab flags and popup visibility.
        /// </summary>
        public virtual void LoadNMIOptionsData(int nmiOption)
        {

        }
    }
}
