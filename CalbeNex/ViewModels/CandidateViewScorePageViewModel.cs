/*
 * Shows either a candidate's competencies or certifications for a requisition as a list loaded ten
 * rows at a time from the host service. The constructor chooses one mode from the certificate
 * flag, sets which list is visible, runs the first load and wires ItemTresholdReachedCommand to
 * fetch further pages of the same kind. Each load is guarded by IsBusy, which the command's
 * can-execute check also reads, and the flag is released in the service callback. The total
 * reported by the service decides when no more pages are requested.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using CalbeNex.Models;
using CalbeNex.Utilities;
using CalbeNex.ViewModels;
using Xamarin.Forms;
using System.Windows.Input;

namespace CalbeNex.ViewModels
{
    public class CandidateViewScorePageViewModel : BaseListViewModel
    {
        private int reqID { get; set; }
        private int reqCandID { get; set; }
        /// <summary>
        /// Total competency rows reported by the service, zero until the first successful response;
        /// certifications keep their total in RecordCount instead.
        /// </summary>
        private int compRecordCount { get; set; }
        private bool _compatenciesVisibility;
        public bool CompatenciesVisibility
        {
            get => _compatenciesVisibility;
            set
            {
                SetProperty(ref _compatenciesVisibility, value);
            }
        }

        private ObservableCollection<Models.CandidateAndRequisitionCompetency> _competencies;
        
        public ObservableCollection<Models.CandidateAndRequisitionCompetency> Competencies
        {
            // Created on first read so the loader can count and add rows without a null check.
            get => _competencies ?? (_competencies = new ObservableCollection<CandidateAndRequisitionCompetency>());
            set
            {
                SetProperty(ref _competencies, value);
            }
        }

        private bool _certificationVisibility;
        public bool CertificationVisibility
        {
            get => _certificationVisibility;
            set
            {
                SetProperty(ref _certificationVisibility, value);
            }
        }

        private ObservableCollection<Models.CandidateCertificationsForCandidateScore> _certifications;
        
        public ObservableCollection<Models.CandidateCertificationsForCandidateScore> Certifications
        {
            get => _certifications ?? (_certifications = new ObservableCollection<CandidateCertificationsForCandidateScore>());
            set
            {
                _certifications = value;
            }
        }

        private bool isFromCertificate;

        public CandidateViewScorePageViewModel(int reqID, int reqCandID, bool isCertificate)
        {
            try
            {
                this.reqID = reqID;
                this.reqCandID = reqCandID;
                this.isFromCertificate = isCertificate;
                // Stays hidden until a response reports zero total rows.
                IsVisibleNoRecords = false;
                if(isCertificate)
                {
                    LoadCandidateCertifications();
                    // The command refuses load-more requests while a load is running, and the
                    // loader itself also returns early in that case.
                    ItemTresholdReachedCommand = new Command(obj =>
                    {
                        LoadCandidateCertifications(true);
                    }, 
                    _ => !IsBusy);
                    // In this mode the visibility flags are set after the first load has been
                    // started.
                    CompatenciesVisibility = false;
                    CertificationVisibility = true;
                }
                else
                {
                    CompatenciesVisibility = true;
                    CertificationVisibility = false;
                    LoadCandidateCompetencies();
                    ItemTresholdReachedCommand = new Command(obj =>
                    {
                        LoadCandidateCompetencies(true);
                    }, 
                    _ => !IsBusy);
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Assigned once in the constructor to the loader of the chosen mode.
        /// </summary>
        public ICommand ItemTresholdReachedCommand { get; set; }

        /// <summary>
        /// isFromLoadMore is true only when the call comes from the command; the first load passes
        /// false.
        /// </summary>
        private void LoadCandidateCompetencies(bool isFromLoadMore = false)
        {
            try
            {
                if (IsBusy)
                {
                    return;
                }

                IsBusy = true;

                // Example: with 30 total rows and 30 held, paging ends here. The Any() check is
                // needed because compRecordCount starts at zero, so an empty list must not count
                // as complete.
                if (Competencies.Any() && Competencies.Count >= compRecordCount)
                {
                    IsBusy = false;
                    ItemTreshold = -1;
                    return;
                }

                // Reaching this point means either no rows are held or fewer than the total, so a
                // request is always sent.
                if (Competencies.Count <= 0 || Competencies.Count < compRecordCount)
                {
                    if(!isFromLoadMore)
                    {
                        // Only the first load resets ItemTreshold to 1; load-more calls leave it
                        // unchanged.
                        ItemTreshold = 1;
                    }
                    
                    // The offset is the number of rows already held, so with 20 held the next
                    // request asks for at most ten rows starting at 20.
                    var request = new CandidateCompetenciesForCandidateScoreRequest
                    {
                        LoggedonUser = App.UserSession.LoggedonUser,
                        ReqCandID = this.reqCandID,
                        ReqID = this.reqID,
                        OffSet = Competencies.Count,
                        PageSize = 10
                    };
                    
                    ServiceCaller.CallHostService<CandidateCompetenciesForCandidateScoreRequest, CandidateCompetenciesForCandidateScoreResponse>(request, "GetCandidateCompetenciesForCandidateScoreRequest", response =>
                    {
                        try
                        {
                            if (response.ResultSuccess)
                            {
                                // The total is refreshed from each successful response, and the
                                // visibility flag follows whether this page had any rows.
                                compRecordCount = response.RecordCount;
                                CompatenciesVisibility = response.Competencies.Count > 0;
                                foreach (var item in response.Competencies)
                                {
                                    Competencies.Add(item);
                                }
                            }
                            else
                            {
                                DialogService.ShowMessage(response, string.Empty);
                            }
                            // Runs whether or not the call succeeded, so the no-records flag
                            // follows the response's RecordCount either way.
                            IsVisibleNoRecords = response.RecordCount == 0;
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                        finally
                        {
                            // Releasing IsBusy here, even after an exception, re-enables the
                            // command and lets the next page load.
                            IsBusy = false;
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Mirrors the competency loader but keeps its total in the inherited RecordCount and fills
        /// Certifications.
        /// </summary>
        private void LoadCandidateCertifications(bool isFromLoadMore = false)
        {
            try
            {
                if (IsBusy)
                {
                    return;
                }

                IsBusy = true;

                // Uses the same check as the competencies, so held rows at or above the total
                // stop paging and release the busy flag.
                if (Certifications.Any() && Certifications.Count >= RecordCount)
                {
                    IsBusy = false;
                    ItemTreshold = -1;
                    return;
                }

                if (Certifications.Count <= 0 || Certifications.Count < RecordCount)
                {
                    if(!isFromLoadMore)
                    {
                        ItemTreshold = 1;
                    }
                    
                    // Same offset rule: the count of held rows becomes the offset of the next
                    // ten-row page.
                    var request = new CandidateCertificationsForCandidateScoreRequest
                    {
                        LoggedonUser = App.UserSession.LoggedonUser,
                        ReqCandID = this.reqCandID,
                        ReqID = this.reqID,
                        OffSet = Certifications.Count,
                        PageSize = 10
                    };
                    
                    ServiceCaller.CallHostService<CandidateCertificationsForCandidateScoreRequest, CandidateCertificationsForCandidateScoreResponse>(request, "CandidateCertificationsForCandidateScoreRequest", response =>
                    {
                        try
                        {
                            if (response.ResultSuccess)
                            {
                                // The RecordCount set here is what the checks above compare
                                // against on the next call.
                                RecordCount = response.RecordCount;
                                CertificationVisibility = response.Certifications.Count > 0;
                                foreach (var item in response.Certifications)
                                {
                                    Certifications.Add(item);
                                }
                            }
                            else
                            {
                                DialogService.ShowMessage(response, string.Empty);
                            }
                            // Set from the response even on failure, matching the competency
                            // loader.
                            IsVisibleNoRecords = response.RecordCount == 0;
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                        finally
                        {
                            IsBusy = false;
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
    }
}
