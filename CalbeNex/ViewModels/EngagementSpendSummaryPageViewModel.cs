using System;

using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;

using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Shows invoiced and remaining spend as two star-sized percentage bars.
    /// </summary>
    public class EngagementSpendSummaryPageViewModel : BaseDetailViewModel
    {
        #region Fields

        private string _totalInvoiced;
        private string _availableForInvoice;

        private EngagementSpendSummaryResponse _engagementSpendSummary;

        /// <summary>
        /// Star widths of the unfilled part of each bar, paired with the filled widths below.
        /// </summary>
        private GridLength _remainingPercentageSpendUsed;
        private GridLength _remainingPercentageRemaining;

        /// <summary>
        /// Star widths of the filled part of each bar, taken from the service percentages.
        /// </summary>
        private GridLength _percentageSpendUsed;
        private GridLength _percentageSpendRemaining;

        /// <summary>
        /// Percentage label texts; their setters add the percent sign.
        /// </summary>
        private string _percentageSpendUsedWithPercent;
        private string _percentageSpendRemainingWithPercent;

        /// <summary>
        /// Label colours, chosen from the unfilled share of each bar.
        /// </summary>
        private Color _percentSpendLabelColor;
        private Color _percentRemainingLabelColor;

        #endregion

        #region Properties

        public string TotalInvoiced
        {
            get { return _totalInvoiced; }
            set { SetProperty(ref _totalInvoiced, value); }
        }

        public string AvailableForInvoice
        {
            get { return _availableForInvoice; }
            set { SetProperty(ref _availableForInvoice, value);} 
        }

        public EngagementSpendSummaryResponse EngagementSpendSummary
        {
            // Created on first read so bindings before the reply see an empty summary, not null.
            get { return _engagementSpendSummary ?? (_engagementSpendSummary = new EngagementSpendSummaryResponse()); }
            set { SetProperty(ref _engagementSpendSummary, value); }
        }

        public GridLength RemainingPercentageSpendUsed
        {
            get { return _remainingPercentageSpendUsed; }
            set { SetProperty(ref _remainingPercentageSpendUsed, value); }
        }

        public GridLength RemainingPercentageRemaining
        {
            get { return _remainingPercentageRemaining; }
            set { SetProperty(ref _remainingPercentageRemaining, value); }
        }

        public GridLength PercentageSpendUsed
        {
            get { return _percentageSpendUsed; }
            set { SetProperty(ref _percentageSpendUsed, value); }
        }

        public GridLength PercentageSpendRemaining
        {
            get { return _percentageSpendRemaining; }
            set { SetProperty(ref _percentageSpendRemaining, value); }
        }

        public string PercentageSpendUsedWithPercent
        {
            get { return _percentageSpendUsedWithPercent; }
            // The setter appends " %", so assign the raw number only. Passing "40" stores "40 %".
            set { SetProperty(ref _percentageSpendUsedWithPercent, value + " %"); }
        }

        public string PercentageSpendRemainingWithPercent
        {
            get { return _percentageSpendRemainingWithPercent; }
            // Same suffix rule as the used label, so a null value stores " %" alone.
            set { SetProperty(ref _percentageSpendRemainingWithPercent, value + " %"); }
        }

        public Color PercentSpendLabelColor
        {
            get { return _percentSpendLabelColor; }
            set { SetProperty(ref _percentSpendLabelColor, value); }
        }

        public Color PercentRemainingLabelColor
        {
            get { return _percentRemainingLabelColor; }
            set { SetProperty(ref _percentRemainingLabelColor, value); }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Both ids go straight into the request and are not kept on the instance.
        /// </summary>
        public EngagementSpendSummaryPageViewModel(int engID, int clientID)
        {
            try
            {
                GetEngagementSpendSummary(engID, clientID);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        #endregion

        #region Methods

        private void GetEngagementSpendSummary(int engID, int clientID)
        {
            // A call made while a request is in flight returns without sending anything. IsBusy is
            // cleared only in the reply's finally block.
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;

            // Each bar is split into a filled part and a rest part that together make 100 stars.
            double remainingPerSpendUsed = 0.0, remainingPerReamining = 0.0;

            // The request carries the engagement, the client and the logged-on user.
            var requestObj = new EngagementSpendSummaryRequest();

            requestObj.EngagementID = engID;
            requestObj.ClientID = clientID;

            requestObj.LoggedonUser = App.UserSession.LoggedonUser;

            ServiceCaller.CallHostService<EngagementSpendSummaryRequest, EngagementSpendSummaryResponse>
                (requestObj, "GetEngagementSpendSummaryRequest", (r) =>
            {
                try
                {
                    if (r.ResultSuccess)
                    {
                        // The whole reply is kept even when the chart is hidden, so bindings to
                        // EngagementSpendSummary still update.
                        EngagementSpendSummary = r;

                        // When the chart is hidden, none of the amounts, bars or colours are set.
                        if (EngagementSpendSummary.IsChartVisible)
                        {
                            // A missing amount is shown as "0.00".
                            TotalInvoiced = EngagementSpendSummary.TotalInvoiced.FieldValue != null
                                            ? EngagementSpendSummary.TotalInvoiced.FieldValue
                                            : "0.00";

                            // Same null rule as TotalInvoiced, applied to the amount still
                            // available for invoicing.
                            AvailableForInvoice = EngagementSpendSummary.RemainingAvailableForInvoicing.FieldValue != null
                                                ? EngagementSpendSummary.RemainingAvailableForInvoicing.FieldValue
                                                : "0.00";

                            // Zero or negative percentages give a zero-width filled part.
                            PercentageSpendUsed = Convert.ToDouble(EngagementSpendSummary.PercentageSpendUsed) > 0
                                    ? new GridLength(Convert.ToDouble(EngagementSpendSummary.PercentageSpendUsed), GridUnitType.Star)
                                    : (GridLength)0;

                            // The remaining percentage sets the filled part of the second bar
                            // under the same zero rule as the first.
                            PercentageSpendRemaining = Convert.ToDouble(EngagementSpendSummary.PercentageSpendRemaining) > 0
                                    ? new GridLength(Convert.ToDouble(EngagementSpendSummary.PercentageSpendRemaining), GridUnitType.Star)
                                    : (GridLength)0;

                            // The rest part takes the remainder. Used at 30 gives a rest of 70, so
                            // the bar splits 30:70.
                            remainingPerSpendUsed = Math.Max(0, 100- Convert.ToDouble(EngagementSpendSummary.PercentageSpendUsed));
                            // The clamp keeps the rest part at zero or above: a used percentage of
                            // 110 gives max(0, -10) = 0.
                            RemainingPercentageSpendUsed = new GridLength(remainingPerSpendUsed, GridUnitType.Star);

                            // The second bar's rest is 100 minus the remaining percentage, so 25
                            // remaining gives a 25:75 split.
                            remainingPerReamining = 100 - Convert.ToDouble(EngagementSpendSummary.PercentageSpendRemaining);
                            RemainingPercentageRemaining = new GridLength(remainingPerReamining, GridUnitType.Star);

                            // Labels take the raw reply texts rather than the parsed numbers, so
                            // the shown digits keep the service's formatting.
                            PercentageSpendUsedWithPercent = EngagementSpendSummary.PercentageSpendUsed;
                            PercentageSpendRemainingWithPercent = EngagementSpendSummary.PercentageSpendRemaining;

                            // The label colour depends on the unfilled share: above 50 the text is
                            // black, otherwise white. At 30 used the rest is 70, so the text is
                            // black.
                            PercentSpendLabelColor = remainingPerSpendUsed > 50 ? Color.Black : Color.White;
                            // Same rule for the second bar: 25 remaining leaves 75 unfilled,
                            // giving black text, while 80 remaining leaves 20, giving white.
                            PercentRemainingLabelColor = remainingPerReamining > 50 ? Color.Black : Color.White;
                        }
                    }
                    else
                    {
                        // On failure the previously set amounts, bars and colours are left as they
                        // were.
                        DialogService.ShowMessage(r, "");
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
                finally
                {
                    // Cleared in finally so that a failed or throwing reply still allows another
                    // load.
                    IsBusy = false;
                }
            });
        }

        #endregion
    }
}
