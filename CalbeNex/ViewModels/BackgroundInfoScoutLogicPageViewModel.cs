/*
 * Backs an enrollment page where the user confirms background-check conditions. The constructor
 * copies the first panel's caption as the title, makes the page read-only unless enrollment is
 * NotStarted or InProgress, and seeds the confirmation from the saved response. Toggling the
 * confirmation also enables or disables the parent's Next button, and
 * ValidateBackgroundInfoSection sends the confirmation to the host service and reports the result
 * through a callback. The parent view model's IsBusy flag is shared with it to keep one validation
 * request in flight.
 */
using System;
using System.Windows.Input;
using Newtonsoft.Json;
using CalbeNex.CoreServices;
using CalbeNex.Models;
using CalbeNex.Utilities;
using CalbeNex.Views;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
	public class BackgroundInfoScoutLogicPageViewModel : BaseDetailViewModel
	{
		public BackgroundInfoResponse BackgroundInfoResponse;
		private string _titlePage;
		private bool _isScoutLogicConditionsConfirmed;
		private ICommand _scoutLogicConditionsConfirmedCommand;
		private bool _enableEditMode = true;

		public BackgroundInfoScoutLogicPageViewModel(BackgroundInfoResponse backgroundInfo, BaseEnrollmentPageViewModel enrollmentPageViewModel)
		{
			try
			{
				BackgroundInfoResponse = backgroundInfo;
				// Must be assigned before the confirmation at 33, because that setter writes to
				// the parent view model.
				BaseEnrollmentPageViewModel = enrollmentPageViewModel;
				// An empty panel list throws here; the catch logs it and later steps are skipped.
				TitlePage = BackgroundInfoResponse.EnrollmentTemplateInfo.EnrollmentPanelInfoList[0].Caption;
				if (BackgroundInfoResponse.EnrollmentTemplateInfo.EnrollmentStatusID != (int)Common.Enums.EnrollmentStatusName.NotStarted && BackgroundInfoResponse.EnrollmentTemplateInfo.EnrollmentStatusID != (int)Common.Enums.EnrollmentStatusName.InProgress)
				{
					EnableEditMode = false;
				}

				IsScoutLogicConditionsConfirmed = BackgroundInfoResponse.BackgroundInfo.BackgroundAcknowledgment;
			}
			catch (Exception ex)
			{
				LoggerService.LogException(ex, true);
			}
		}
		public BaseEnrollmentPageViewModel BaseEnrollmentPageViewModel { get; set; }

		public bool EnableEditMode
		{
			get => _enableEditMode;
			set => SetProperty(ref _enableEditMode, value);
		}
		public string TitlePage
		{
			get => _titlePage;
			set => SetProperty(ref _titlePage, value);
		}

		public bool IsScoutLogicConditionsConfirmed
		{
			get => _isScoutLogicConditionsConfirmed;
			set
			{
				// Runs on every assignment, so the Next button follows the confirmation even when
				// the value is unchanged.
				BaseEnrollmentPageViewModel.IsNextButtonEnabled = value;
				SetProperty(ref _isScoutLogicConditionsConfirmed, value);
			}
		}

		public ICommand ScoutLogicConditionsConfirmedCommand
		{
			// Created on first access and reused afterwards.
			get => _scoutLogicConditionsConfirmedCommand ??
				(_scoutLogicConditionsConfirmedCommand = new Command(obj =>
				{
					try
					{
						IsScoutLogicConditionsConfirmed = !IsScoutLogicConditionsConfirmed;
					}
					catch (Exception ex)
					{
						LoggerService.LogException(ex, true);
					}
				}));
			set => _scoutLogicConditionsConfirmedCommand = value;
		}

		public void ValidateBackgroundInfoSection(Action<bool> callback)
		{
			try
			{
				if (BaseEnrollmentPageViewModel.IsBusy)
				{
					// The callback is not invoked when a request is already running.
					return;
				}

				BaseEnrollmentPageViewModel.IsBusy = true;
				ServiceCaller.CallHostService<ValidateBackgroundInfoSectionRequest, ValidateBackgroundInfoSectionResponse>
					(
						new ValidateBackgroundInfoSectionRequest
						{
							EnrollmentID = App.UserSession.CurrentUserInfo.EnrollmentID,
							EnrollmentClientID = App.UserSession.CurrentUserInfo.EnrollmentClientID,
							LoggedonUser = App.UserSession.LoggedonUser,
							IsBIAcknowledge = IsScoutLogicConditionsConfirmed
						},
						"ValidateBackgroundInfoSectionRequest",
						response =>
						{
							try
							{
								// Needs both a successful call and a valid section; anything else
								// shows the response message and reports false.
								if (response.ResultSuccess && response.IsValid)
								{
									callback(true);
								}
								else
								{
									DialogService.ShowMessage(response, "");
									callback(false);
								}
							}
							catch (Exception ex)
							{
								LoggerService.LogException(ex, true);
							}
							finally
							{
								// Clears the busy flag whether the callback succeeded or threw.
								BaseEnrollmentPageViewModel.IsBusy = false;
							}
						});
			}
			catch (Exception ex)
			{
				LoggerService.LogException(ex, true);
			}
		}
	}
}
