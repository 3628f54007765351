/*
 * Marks the steps of a bound enrollment step list for display. The last item is flagged as last,
 * and the welcome step takes its completion from its configured flag. Every step gets bubble and
 * box colours from its completion state, and the step whose EnrollmentStepID equals
 * CurrentStepNumber is then marked current with colours of its own. SetCollectionData does all of
 * this and runs whenever either bindable property changes, so the two properties can be assigned
 * in either order.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using CalbeNex.Common.Enums;
using CalbeNex.Models;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Controls
{
    public partial class EnrollemntLeftBubbleStep : ContentView
    {
        public EnrollemntLeftBubbleStep()
        {
            try
            {

                InitializeComponent();
            }

            catch(Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Callers check the list for null first, because Any() throws on a null source; an empty
        /// list is left untouched.
        /// </summary>
        private void SetCollectionData()
        {

            if (StepsInfoList.Any())
            {
                StepsInfoList.LastOrDefault().IsLastStep = true;
                foreach (EnrollmentStepInfo item in StepsInfoList)
                {
                    // Only the welcome step has its completion recomputed; other steps keep the
                    // IsStepCompleted value they arrive with.
                    if(item.EnrollmentStepID == (int)EnrollmentStepsProgressSections.WELCOME) 
                    {
                        item.IsStepCompleted = item.IsStepConfigured;
                    }
                    item.IsCurrentStep = false;
                    item.BubbleStyleColor = (item.IsStepCompleted) ? "#438A77" : "#B2B2B2";
                    item.BoxViewStyleColor = (item.IsStepCompleted) ? "#9FC4BA" : "#B2B2B2";
                }

                // For example, with CurrentStepNumber 3 the first step whose EnrollmentStepID is 3
                // becomes current; with the default 0 and no step of ID 0, no step is current.
                var currentStep = StepsInfoList.FirstOrDefault(x => CurrentStepNumber == x.EnrollmentStepID);
                if(currentStep != null) {
                    currentStep.IsCurrentStep = true;
                    // The flag stays false afterwards, so if CurrentStepNumber later moves on, a
                    // non-welcome step that was current is recoloured as not completed.
                    currentStep.IsStepCompleted = false;
                    currentStep.BoxViewStyleColor = "#293F96";
                    currentStep.BubbleStyleColor = "#293F96";
                }
            }
        }
        public ObservableCollection<EnrollmentStepInfo> StepsInfoList
        {
            get => (ObservableCollection<EnrollmentStepInfo>)GetValue(StepsInfoListProperty);
            // Null is ignored and the previous list stays. A new list reaches SetCollectionData
            // through the property-changed callback and again just below; the second pass gives
            // the same result.
            set
            {
                if (value != null)
                {
                    try
                    {
                        SetValue(StepsInfoListProperty, value);
                        // Colours are worked out when the list or CurrentStepNumber is assigned;
                        // later changes to the list contents do not recolour the bubbles.
                        SetCollectionData();
                    }

                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
            }
        }

        public static BindableProperty StepsInfoListProperty = BindableProperty.Create(
            propertyName: "StepsInfoList",
            returnType: typeof(ObservableCollection<EnrollmentStepInfo>),
            declaringType: typeof(EnrollemntLeftBubbleStep),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                if (newValue != null)
                    ((EnrollemntLeftBubbleStep)bindable).SetCollectionData();
            });
        public static readonly BindableProperty CurrentStepNumberProperty = BindableProperty.Create(
         propertyName: nameof(CurrentStepNumber),
         returnType: typeof(int),
         declaringType: typeof(EnrollemntLeftBubbleStep),
         defaultValue: 0,
         propertyChanged: (bindable, oldValue, newValue) =>
         {
             var control = (EnrollemntLeftBubbleStep)bindable;
             if (control.StepsInfoList != null)
                 control.SetCollectionData();
         }
         );

        public int CurrentStepNumber
        {
            get => (int)GetValue(CurrentStepNumberProperty);
            set => SetValue(CurrentStepNumberProperty, value);
        }
    }
}
