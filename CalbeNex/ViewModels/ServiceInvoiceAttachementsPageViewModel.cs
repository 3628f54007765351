/*
 * Loads the attachments of one service invoice from the host service into an observable list and,
 * when one is chosen, downloads its content, writes it to a file and opens a page for it. The
 * constructor starts the load; the open command stores the chosen attachment in SelectedItem and
 * then starts the download. Both paths share the IsBusy flag: it is set before each host call and
 * cleared in that call's callback, so a load and a download never run at the same time.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using CalbeNex.Models;
using System.Collections.ObjectModel;
using CalbeNex.Controls;
using CalbeNex.Utilities;

namespace CalbeNex.ViewModels
{
    public class ServiceInvoiceAttachementsPageViewModel : BaseListViewModel
    {
		private ObservableCollection<ServiceInvoiceAttachment> _serviceInvoiceAttachmentsList;
		public ServiceInvoiceAttachment _selectedItem;
		Command<ServiceInvoiceAttachment> _attchmentOpenCommand;
		int serviceInvoiceID { get; set; }

		public ObservableCollection<ServiceInvoiceAttachment> ServiceInvoiceAttachmentsList
		{
			// Created on first read, so the Count checks in GetServiceInvoiceAttachments never see
			// a null list.
			get => _serviceInvoiceAttachmentsList ??(_serviceInvoiceAttachmentsList = new ObservableCollection<ServiceInvoiceAttachment>());
			set => SetProperty(ref _serviceInvoiceAttachmentsList, value);
		}
		public ServiceInvoiceAttachment SelectedItem
		{
			get => _selectedItem;
			set => SetProperty(ref _selectedItem, value);
		}
		public ServiceInvoiceAttachementsPageViewModel(int serviceInvoiceID)
        {
			// Exceptions from starting the load are logged rather than thrown, so the view model
			// is still created.
			try
			{
				this.serviceInvoiceID = serviceInvoiceID;
				GetServiceInvoiceAttachments();
			}
			catch (Exception ex)
			{
				LoggerService.LogException(ex);
			}
		}
		public Command<ServiceInvoiceAttachment> AttchmentOpenCommand
		{
			// The command reports it cannot run while IsBusy is true; HandleAttchment also checks
			// IsBusy itself.
			get => _attchmentOpenCommand ?? (_attchmentOpenCommand = new Command<ServiceInvoiceAttachment>(
				(attachment) =>
				{
					try
					{
						SelectedItem = attachment;
						HandleAttchment();
					}
					catch (Exception ex)
					{
						LoggerService.LogException(ex);
					}
				},
				(_) => !IsBusy
			));
			set => _attchmentOpenCommand = value;
		}

		void GetServiceInvoiceAttachments()
        {
            // Loads only when the list is empty or shorter than RecordCount. For example, after a
            // load of 3 items both are 3, so a repeat call makes no request.
            if (ServiceInvoiceAttachmentsList.Count <= 0 || ServiceInvoiceAttachmentsList.Count < RecordCount)
            {
                if (IsBusy)
                    return;
                IsBusy = true;

                GetServiceInvoiceAttachmentsRequest request = new GetServiceInvoiceAttachmentsRequest
                {
                    ServiceInvoiceID = serviceInvoiceID,
                    LoggedonUser = App.UserSession.LoggedonUser
                };

                ServiceCaller.CallHostService<GetServiceInvoiceAttachmentsRequest, GetServiceInvoiceAttachmentsResponse>(
                        request, "GetServiceInvoiceAttachmentsRequest", (r) =>
                        {
                            try
                            {
                                if (r.ResultSuccess)
                                {
									// RecordCount takes this response's count, and the items are
									// appended to the existing list without clearing it.
									RecordCount = r.ServiceInvoiceAttachments.Count;
									foreach (var item in r.ServiceInvoiceAttachments)
									{
										ServiceInvoiceAttachmentsList.Add(item);

									}
								}
                                else
                                {
                                    DialogService.ShowMessage(r);
                                }
                                // Also runs after a failed result, when it uses the RecordCount
                                // from any earlier load.
                                IsVisibleNoRecords=(RecordCount == 0);
                            }
                            catch (Exception ex)
							{
								LoggerService.LogException(ex);
							}
                            finally
							{
                                // Clearing IsBusy here, even after an exception, lets later loads
                                // and downloads start.
                                IsBusy = false;
                            }
                        });
            }
        }
		void HandleAttchment()
		{	
			if (IsBusy)
				return;
			IsBusy = true;
			var currentAttachment = SelectedItem;
			var request = new DownloadAttachmentRequest
			{
				LoggedonUser = App.UserSession.LoggedonUser,
				ObjectID = 44,
				RelativePath = currentAttachment.RelativePath
			};

			// The callback reads the attachment that was selected when the download started, so a
			// later change of SelectedItem does not affect the saved file name.
			ServiceCaller.CallHostService<DownloadAttachmentRequest, DownloadAttachmentResponse>(
					request, "DownloadAttachmentRequest", (response) =>
					{
						try
						{
							var objFileHelper = new FileHelper();
							if (response.ResultSuccess)
							{
								var attachmentFileHelper = new FileHelper();
								// The same sanitized name is used to write the file and to open
								// the attachment page. The page is opened only when WriteText
								// returns true.
								var ValidateFileName = FileNameValidator.GetValidFileName(currentAttachment.AttachmentName);
								if (attachmentFileHelper.WriteText(ValidateFileName, response.FileContent, response.MimeType))
								{
									AppNavigationService.NavigateTo(new AttachmentPageViewModel(ValidateFileName, "Attachment"));
								}
							}
							else
							{
								DialogService.ShowMessage(response);								
							}
						}
						catch (Exception ex)
						{
							LoggerService.LogException(ex);
						}
						finally
						{
							// Releases the busy flag so the open command can run again.
							IsBusy = false;
						}
					});
		}
		
	}
}
