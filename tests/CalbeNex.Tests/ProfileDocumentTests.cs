// My information, enrollment and documents jobs, each from sign-in and its left-menu entry.
using System.Linq;
using CalbeNex.Droid;
using Xunit;
using static CalbeNex.Tests.TestSession;

namespace CalbeNex.Tests
{
    [Collection("Forms")]
    public class ProfileDocumentTests
    {
        /// <summary>
        /// Casts the top page's binding context to the shared enrollment view model, so it fails
        /// with a cast error on any other page. It returns the caption of the one step marked
        /// current. Single throws when no step or more than one step is marked, so every assertion
        /// using it also checks that exactly one step is current.
        /// </summary>
        static string CurrentStep(AndroidHost host) =>
            ((CalbeNex.ViewModels.BaseEnrollmentPageViewModel)host.TopPage.BindingContext).EnrollmentStepInfoList.Single(s => s.IsCurrentStep).Caption;

        /// <summary>
        /// The pattern finds `"field":{`, then any run of characters without a closing brace, then
        /// `"FieldValue":"…"`. The value is therefore taken only from inside that field's own
        /// object and never from a later field. For example,
        /// `"SSN":{"FieldName":"x","FieldValue":"abc"}` with field "SSN" yields "abc", which is
        /// then decrypted. The field name goes into the pattern unescaped, so it must not hold
        /// regex metacharacters.
        /// </summary>
        static string Decrypted(string body, string field) =>
            CalbeNex.Utilities.CryptographyHelper.DecryptStringIVAppended(
                System.Text.RegularExpressions.Regex.Match(body, "\"" + field + "\":\\{[^}]*\"FieldValue\":\"([^\"]+)\"").Groups[1].Value);

        /// <summary>Attaches <paramref name="file"/> after seeing the same name with ".pd", only part of an allowed extension, refused.</summary>
        static void AttachAfterAPartialExtensionIsRefused(AndroidHost host, string file)
        {
            // ChangeExtension turns, for example, VISA.PDF into VISA.pd. The refused pick
            // therefore points at a real file next to the accepted one.
            System.IO.File.WriteAllText(System.IO.Path.ChangeExtension(file, "pd"), "notes");
            // The picked path is read from this variable, so it has to be set before each attach
            // tap.
            System.Environment.SetEnvironmentVariable("CALBENEX_PICK_FILE", System.IO.Path.ChangeExtension(file, "pd"));
            host.Run("tap PersonalDocumentAttachFileButton");
            // Show returns the page text. The refusal must appear there before the retry.
            Assert.Contains("files can be uploaded", host.Show());
            // The alert has to be dismissed first, or the second tap would land on it rather than
            // on the page.
            host.Run("OK");
            // The helper leaves the variable set to the accepted file. Each caller clears it in
            // its own finally block.
            System.Environment.SetEnvironmentVariable("CALBENEX_PICK_FILE", file);
            host.Run("tap PersonalDocumentAttachFileButton");
        }

        [Fact]
        public void Enrollment_GoesThroughEveryStepInOrderSavingEach()
        {
            // The same enrollment list drives the Welcome page and all the later steps. Every save
            // in this flow is expected to carry EnrollmentID 455.
            var host = TestSession.OpenMenu("enrollment", "resource");
            var page = host.Show();
            Assert.Contains("Welcome to Northwind Health, Rita", page);
            Assert.Contains("Label: Offer Letter", page);
            Assert.Equal("Welcome", CurrentStep(host));
            // The first Next leaves Welcome for contact information without a save being checked.
            // The typed city and county are only sent by the loop's first Next.
            host.Run("tap BaseEnrollmentNextButton");
            Assert.Contains("ContactInfoLastNameEntry: \"Chen\"", host.Show());
            host.Run("type ContactInfoCityEntry Boston");
            host.Run("type ContactInfoCountyEntry Suffolk");
            // Each Next saves the step shown and opens the next one, whose item moves the left menu on.
            var steps = new[]
            {
                ("SaveContactInfoRequest", "Personal Information", "PerosnalInfoSSNLabel: Social Security Number"),
                ("SavePersonalInfoRequest", "Employment Verification", "A citizen of the United States"),
                ("SaveEmployeeVerificationInfoRequest", "Emergency Contact", "EmergencyInfoFirstNameEntry: \"Mark\""),
                ("SaveEmergencyInfoRequest", "Tax Information", "Enrollment_TaxInforPage_Caption_Lable: Tax Information"),
                ("SaveTaxInfoRequest", "Payment Information", "PaymentInfoDirectDepositLabel: First Bank | Checking | ****6789"),
                ("SavePaymentInfoRequest", "Background Information", "I have read the information above and I agree to a background check."),
                ("ValidateBackgroundInfoSectionRequest", "Sign Documents", "PendingDocumentCaptionLabel: Pending Documents"),
                ("BenefitsAcknowledgementInfoRequest", "Benefits Acknowledgement", "I waive health insurance"),
                ("SaveBenefitsAcknowledgementInfoRequest", "Personal Documents", "PersonalDocumentFileNameLabel: Passport scan"),
                ("OfferLetterInfoRequest", "Offer Letter", "dataLabel: Data Center Move"),
            };
            // Each tuple holds three things: the operation the Next is expected to send, the
            // caption that becomes current, and text on the page it opens. Not every operation is
            // a save; moving off Sign Documents and Personal Documents expects a request for the
            // next step instead. After all ten tuples, Offer Letter is current.
            foreach (var (saved, step, shows) in steps)
            {
                host.Run("tap BaseEnrollmentNextButton");
                Assert.Contains(shows, host.Show());
                Assert.Equal(step, CurrentStep(host));
                Assert.Contains("\"EnrollmentID\":455", LastBody(saved));
                // The phone is typed only once Emergency Contact is open. So the fourth tuple's
                // Next, not the third, sends it in SaveEmergencyInfoRequest.
                if (step == "Emergency Contact")
                    host.Run("type EmergencyInfoPhoneEntry 5035550199");
            }
            // These bodies are checked after the loop because the values were typed before the
            // Next that saved them.
            Assert.Contains("Boston", LastBody("SaveContactInfoRequest"));
            Assert.Contains("Mark", LastBody("SaveEmergencyInfoRequest"));
            // The phone passes the digit count the server gives for its calling code.
            Assert.Contains("\"FieldValue\":\"5035550199\"", LastBody("SaveEmergencyInfoRequest"));
            // The stored insurance source is saved again when no source row is tapped.
            Assert.Contains("\"HealthInsuranceSourceTypeID\":1", LastBody("SaveBenefitsAcknowledgementInfoRequest"));
            // The closing Proceed asks first, then sends the enrollment for review and reloads the documents step.
            host.Run("tap BaseEnrollmentProceedButton");
            // Proceed opens only the confirmation first. Nothing is sent for review until OK is
            // tapped.
            Assert.Contains("ConfirmPopupMessageLabel: Send your enrollment for review?", host.Show());
            host.Run("tap ConfirmPopupOkButton");
            Assert.Contains("\"EnrollmentID\":455", LastBody("UpdateEnrollStatusToPendingReviewRequest"));
            Assert.Contains("PendingDocumentCaptionLabel: Pending Documents", host.Show());
        }

        [Fact]
        public void Enrollment_SignsAPendingDocumentThroughDocuSign()
        {
            var host = TestSession.OpenMenu("enrollment", "resource");
            // Eight Nexts from Welcome pass Contact, Personal, Employment, Emergency, Tax, Payment
            // and Background, and land on Sign Documents.
            for (int step = 1; step < 9; step++)
                host.Run("tap BaseEnrollmentNextButton");
            Assert.Equal("Sign Documents", CurrentStep(host));
            // A pending document is tapped by its caption, which starts the signing request chain.
            host.Run("tap Employee Handbook Acknowledgement");
            // The envelope is made from the document's PDF at the signing service (the server stand-in's /docusign).
            Assert.Contains("\"documentBase64\":\"JVBERi0xLjQKJSVFT0YK\"", LastBody("envelopes"));
            // The embedded signer's client user id is the document's resource, not the session.
            Assert.Contains("\"clientUserId\":\"6120\"", LastBody("envelopes"));
            // The recipient view request must name the same client user id as the envelope for the
            // embedded signing to match its signer.
            Assert.Contains("\"clientUserId\":\"6120\"", LastBody("recipient"));
            // The web view opens the URL returned for the envelope. Only the id's first group
            // appears in it.
            Assert.Contains("WebView: https://signing.example/envelopes/c41d5e7a", host.Show());
            // Navigating the web view to the return path with a completion event is what triggers
            // the status report.
            host.Run("browse http://127.0.0.1:" + TestSession.Port + "/docusign/return?event=signing_complete");
            var signed = LastBody("ProcessDocuSignStatusRequest");
            // The service's signing_complete event is reported under the app's own code. The full
            // envelope id is sent even though the URL held only its first group.
            Assert.Contains("\"DocuSignEvent\":\"SIGNCOMPLETE\"", signed);
            Assert.Contains("\"EnvelopID\":\"c41d5e7a-2f3b-4c6d-9e8f-1a2b3c4d5e6f\"", signed);
            // After signing, the wizard stays on the same step instead of moving on.
            Assert.Equal("Sign Documents", CurrentStep(host));
        }

        [Fact]
        public void Enrollment_OpensAPendingDocumentThatHasNoProject()
        {
            var host = TestSession.OpenMenu("enrollment", "resource");
            // The served answer is edited in place, so the finally block must copy the untouched
            // file back from the data folder. Otherwise later tests would see the null project.
            var list = System.IO.Path.Combine(TestSession.Served, "ResourceDocumentListInfoRequest.json");
            // Replace matches the exact text with its space. If the file's formatting differs,
            // nothing changes and the null case is not exercised.
            System.IO.File.WriteAllText(list, System.IO.File.ReadAllText(list).Replace("\"ProjID\": 2201", "\"ProjID\": null"));
            try
            {
                for (int step = 1; step < 9; step++)
                    host.Run("tap BaseEnrollmentNextButton");
                // The count taken here lets Sent look only at requests received after the tap that
                // follows.
                int mark = TestSession.Server.Received.Count;
                host.Run("tap Employee Handbook Acknowledgement");
                // A missing project is sent as 0. The comma after the value makes the match end
                // there, so 0 must be the whole number.
                Assert.Contains("\"ProjId\":0,", Sent(mark, "ResourceDocumentInfoRequest").Body);
                Assert.Contains("WebView: https://signing.example/envelopes/c41d5e7a", host.Show());
            }
            finally
            {
                System.IO.File.Copy(System.IO.Path.Combine(TestSession.Data, "ResourceDocumentListInfoRequest.json"), list, true);
            }
        }

        [Fact]
        public void MyInformation_ShowsEachSectionAndSavesTheValuesEntered()
        {
            var host = TestSession.OpenMenu("information", "resource");
            // In the information flow the first page is an Information header, not the welcome
            // page. Its next step is captioned Contact Information.
            Assert.Contains("headerLabel: Information", host.Show());
            host.Run("tap BaseEnrollmentNextButton");
            Assert.Equal("Contact Information", CurrentStep(host));
            host.Run("type ContactInfoCityEntry Albany");
            host.Run("type ContactInfoPhoneEntry 2535550199");
            host.Run("tap BaseEnrollmentNextButton");
            Assert.Contains("\"FieldValue\":\"Albany\"", LastBody("SaveContactInfoRequest"));
            // The city travels as plain text while the phone is encrypted. Decrypting the Phone
            // field must give back the typed digits.
            Assert.Equal("2535550199", Decrypted(LastBody("SaveContactInfoRequest"), "Phone"));
            Assert.Contains("Date of Birth", host.Show());
            // These two Nexts pass Employment Verification and reach Emergency Contact. The last
            // name is typed there.
            host.Run("tap BaseEnrollmentNextButton");
            host.Run("tap BaseEnrollmentNextButton");
            host.Run("type EmergencyInfoLastNameEntry Okafor");
            // This Next saves the emergency contact and makes Tax Information current.
            host.Run("tap BaseEnrollmentNextButton");
            Assert.Contains("Okafor", LastBody("SaveEmergencyInfoRequest"));
            Assert.Equal("Tax Information", CurrentStep(host));
        }

        [Fact]
        public void MyInformation_BackgroundSectionsRefuseAnEmptySchoolAndSaveAnEditedEducation()
        {
            var host = TestSession.OpenMenu("information", "resource");
            // Seven Nexts from the Information page reach Background Information: Contact,
            // Personal, Employment, Emergency, Tax, Payment, Background.
            for (int step = 1; step < 8; step++)
                host.Run("tap BaseEnrollmentNextButton");
            var page = host.Show();
            Assert.Equal("Background Information", CurrentStep(host));
            foreach (var shown in new[] { "MotorVehicalNameLabel: D1234567", "EducationHisotrySchoolLabel: State University", "EducationHisotrySchoolLabel: Contoso Ltd",
                                          "LicencesCertificationsSchoolLabel: Certified Accountant", "RefrenceHisotryRefrenceNaameLabel: Ann Lee" })
                Assert.Contains(shown, page);
            // The count is taken before the refused save so that the later comparison shows the
            // refused save sent nothing.
            int saves = TestSession.Server.Received.Count(r => r.Operation == "EducationHistoryActionsRequest");
            // The add form opens empty. Only the city is filled, which leaves School blank and
            // triggers the required-field message.
            host.Run("tap Add Education");
            host.Run("type EducationHistoryDetailCityEntry Albany");
            host.Run("tap EducationHistoryDetailSaveButton");
            Assert.Contains("School is required", host.Show());
            host.Run("OK");
            Assert.Equal(saves, TestSession.Server.Received.Count(r => r.Operation == "EducationHistoryActionsRequest"));
            // Cancel closes the refused form, so the next tap reaches the list row.
            host.Run("tap EducationHistoryDetailCancelButton");
            // Tapping an existing row opens it filled. Only the major changes, and the save sends
            // the new value.
            host.Run("tap State University");
            host.Run("type EducationHistoryDetailMajorLabelEntry Finance");
            host.Run("tap EducationHistoryDetailSaveButton");
            Assert.Contains("\"FieldValue\":\"Finance\"", LastBody("EducationHistoryActionsRequest"));
            Assert.Contains("Education history saved", host.Show());
        }

        [Fact]
        public void MyInformation_PersonalInfoAndBackgroundRecordsAreEditedAndSaved()
        {
            var host = TestSession.OpenMenu("information", "resource");
            host.Run("tap BaseEnrollmentNextButton");
            host.Run("tap BaseEnrollmentNextButton");
            Assert.Equal("Personal Information", CurrentStep(host));
            host.Run("type PerosnalInfoSSNEntry 123456789");
            host.Run("type ContactInfoPreferredNameEntry 123456789");
            host.Run("tap BaseEnrollmentNextButton");
            // The SSN travels encrypted with the app's key.
            Assert.Equal("123456789", Decrypted(LastBody("SavePersonalInfoRequest"), "SSN"));
            // The loop continues the count from the three Nexts already made. Its four passes go
            // Employment to Emergency, Tax, Payment and Background, for seven in all.
            for (int step = 4; step < 8; step++)
                host.Run("tap BaseEnrollmentNextButton");
            Assert.Equal("Background Information", CurrentStep(host));

            // The driver license row is found by its number. After the save and OK, the list shows
            // the new number in that row.
            host.Run("tap D1234567");
            Assert.Contains("valueLabel: New York", host.Show());
            host.Run("type MoterVehicleLicenseNumbEntry D7654321");
            host.Run("tap MoterVehicleDetailSaveButton");
            Assert.Contains("\"FieldValue\":\"D7654321\"", LastBody("MotorVehiclesActionRequest"));
            Assert.Contains("Driver license saved", host.Show());
            host.Run("OK");
            Assert.Contains("MotorVehicalNameLabel: D7654321", host.Show());

            host.Run("tap Certified Accountant");
            Assert.Contains("AddEditLicenseCertificationPageLicenseNumberEntry: \"CPA-22814\"", host.Show());
            host.Run("type AddEditLicenseCertificationPageLicenseNumberEntry CPA-30001");
            // The license form's save button has the same automation id as the education form's.
            // The reference form's button shares it too.
            host.Run("tap EducationHistoryDetailSaveButton");
            // The license number is sent encrypted, as the SSN is. It decrypts back to the typed
            // value.
            Assert.Equal("CPA-30001", Decrypted(LastBody("ResourceLicenseActionRequest"), "LicenseNumber"));
            Assert.Contains("License saved", host.Show());
            host.Run("OK");

            host.Run("tap Ann Lee");
            Assert.Contains("ReferenceDetailphonunmberEntry: \"6175550100\"", host.Show());
            host.Run("type ReferenceDetaiCityEntry Cambridge");
            host.Run("tap EducationHistoryDetailSaveButton");
            Assert.Contains("\"FieldValue\":\"Cambridge\"", LastBody("ResourceReferencesActionRequest"));
            // The reference's stored type goes back with it.
            Assert.Contains("\"ReferenceTypeID\":1", LastBody("ResourceReferencesActionRequest"));
            Assert.Contains("Reference saved", host.Show());
            host.Run("OK");

            // Next Step validates the background sections and goes on to Sign Documents.
            int mark = TestSession.Server.Received.Count;
            host.Run("tap BaseEnrollmentNextButton");
            Assert.Contains("\"EnrollmentID\":455", Sent(mark, "ResourceDocumentListInfoRequest").Body);
            Assert.Equal("Sign Documents", CurrentStep(host));
        }

        [Fact]
        public void MyInformation_TaxAndBankDetailsAreShownEditedAndSaved()
        {
            var host = TestSession.OpenMenu("information", "resource");
            // Five Nexts from the Information page make Tax Information current.
            for (int step = 1; step < 6; step++)
                host.Run("tap BaseEnrollmentNextButton");
            Assert.Equal("Tax Information", CurrentStep(host));
            var page = host.Show();
            Assert.Contains("Enrollment_TaxInforPage_Federal_Number_Dependents_Entry: \"2\"", page);
            Assert.Contains("valueLabel: Single or married filing separately", page);
            // The dependents entry replaces the shown 2 with 3. The save sends it as the number 3.
            host.Run("type Enrollment_TaxInforPage_Federal_Number_Dependents_Entry 3");
            // Each dropdown opens its list; the choice is saved as its ID. Clearing one keeps its item in the list.
            host.Run("tap clearButton#1");
            host.Run("tap Enrollment_TaxInforPage_MaritalStatus_DropDownEntry");
            Assert.Contains("List TaxInfoCommonList", host.Show());
            Assert.Contains("  - Single", host.Show());
            // The same caption maps to a different ID in each list. Married is sent as
            // MaritalStatusID 2 but as StateFilingStatusID 1.
            host.Run("tap Married");
            host.Run("tap Enrollment_TaxInforPage_StateFilingStatus_DropDownEntry");
            host.Run("tap Married");
            // The launcher writes the opened link to the console. Console output is redirected so
            // the link can be read, and the finally block puts the old writer back even if the tap
            // throws.
            var console = System.Console.Out;
            var opened = new System.IO.StringWriter();
            System.Console.SetOut(opened);
            try { host.Run("tap Preview the official form"); }
            finally { System.Console.SetOut(console); }
            Assert.Contains("[launcher] open https://forms.example/w4-2026.pdf", opened.ToString());
            host.Run("tap BaseEnrollmentNextButton");
            Assert.Contains("\"FedNumberofDependents\":3", LastBody("SaveTaxInfoRequest"));
            Assert.Contains("\"MaritalStatusID\":2", LastBody("SaveTaxInfoRequest"));
            Assert.Contains("\"StateFilingStatusID\":1", LastBody("SaveTaxInfoRequest"));
            Assert.Equal("Payment Information", CurrentStep(host));
            // A direct deposit row opens its bank details; the edit travels with the step's save.
            host.Run("tap PaymentInfoDirectDepositLabel");
            Assert.Contains("PaymentDetailBankNameEntry: \"First Bank\"", host.Show());
            host.Run("type PaymentDetailRoutingNumEntry 021000021");
            // A fixed amount distribution takes the deposit's amount.
            host.Run("tap PaymentInfoPaymentDistributionTypeID");
            host.Run("tap Fixed Amount");
            host.Run("type PaymentDetailDepositAmtEntry 150");
            // After the detail save, the row adds the distribution type to its bank, account type
            // and masked number.
            host.Run("tap PaymentDetailSaveButton");
            Assert.Contains("PaymentInfoDirectDepositLabel: First Bank | Checking | ****6789 | Fixed Amount", host.Show());
            host.Run("tap BaseEnrollmentNextButton");
            Assert.Contains("\"RoutingNum\":\"021000021\"", LastBody("SavePaymentInfoRequest"));
            Assert.Contains("\"DepositAmt\":150", LastBody("SavePaymentInfoRequest"));
            // Fixed Amount is sent as distribution type 3, together with the deposit amount of
            // 150.
            Assert.Contains("\"PaymentDistributionTypeID\":3", LastBody("SavePaymentInfoRequest"));
        }

        [Fact]
        public void MyInformation_TheDiversityQuestionsOpenAtTheirLink()
        {
            var host = TestSession.OpenMenu("information", "resource");
            // Two Nexts reach Personal Information, where the diversity entry is listed.
            host.Run("tap BaseEnrollmentNextButton");
            host.Run("tap BaseEnrollmentNextButton");
            host.Run("tap Diversity Question");
            // The survey link opens with the resource's id, 6120, in its query.
            Assert.Contains("WebView: https://diversity.example/survey?resource=6120", host.Show());
            // Cancel closes the web view and returns to the same step without moving the wizard.
            host.Run("tap DiversityDetailCancelButton");
            Assert.Equal("Personal Information", CurrentStep(host));
        }

        [Fact]
        public void ProjectDocuments_AProjectsDetailListsItsDocumentsBySection()
        {
            var host = TestSession.OpenMenu("projectdocuments", "resource");
            // The row's right arrow opens the project's detail. Its documents are grouped by
            // section, and the request that fills it carries the enrollment id.
            host.Run("tap ProjectDocumentsListPagePageRightArrowImageButton");
            var page = host.Show();
            Assert.Contains("dataLabel: Data Center Move", page);
            Assert.Contains("PendingDocumentLabel: Confidentiality Agreement", page);
            Assert.Contains("PendingDocumentLabel: Benefits Guide 2026", page);
            Assert.Contains("\"EnrollmentID\":455", LastBody("GetOtherDocumentsAndDocumentSectionsRequest"));
        }

        [Fact]
        public void PersonalDocuments_ListsTheResourcesAttachments()
        {
            var page = TestSession.OpenMenu("personaldocuments", "resource").Show();
            Assert.Contains("Document: passport.pdf", page);
            Assert.Contains("Description: University degree", page);
        }

        [Fact]
        public void PersonalDocuments_EnrollmentStepTakesAnUpperCaseFileAndShowsTheListSaved()
        {
            // The upper-case extension checks that the allowed-extension test ignores case.
            var file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "VISA.PDF");
            System.IO.File.WriteAllText(file, "%PDF-1.4\n%%EOF\n");
            // This answer file is written later in the test and deleted in the finally block, so
            // that the empty list it holds stays with this test.
            var answer = System.IO.Path.Combine(TestSession.Served, "SaveDocsInfoRequest.json");
            try
            {
                var host = TestSession.OpenMenu("enrollment", "resource");
                // Ten Nexts from Welcome pass Sign Documents (eighth) and Benefits Acknowledgement
                // (ninth), and land on Personal Documents.
                for (int step = 1; step <= 10; step++)
                    host.Run("tap BaseEnrollmentNextButton");
                Assert.Contains("PersonalDocumentFileNameLabel: Passport scan", host.Show());
                // The earlier documents were removed meanwhile, so the saved list holds none.
                System.IO.File.WriteAllText(answer, "{\"ResultSuccess\":true,\"ResultMessages\":[],\"PersonalDocsInfo\":{\"ResourceID\":6120,\"Attachments\":[]}}");
                host.Run("tap PersonlDocumentAddAttchmentButton");
                host.Run("type PersonalDocumentDescriptionEntry Visa");
                host.Run("tap PersonalDocumentDescriptionDropdown");
                host.Run("tap Work Permit");
                AttachAfterAPartialExtensionIsRefused(host, file);
                host.Run("tap Save");
                // The upload keeps the file name's case in its multipart filename.
                Assert.Contains("filename=VISA.PDF", LastBody("SaveDocsInfoRequest"));
                Assert.DoesNotContain("Passport scan", host.Show());
            }
            finally
            {
                // The helper leaves the picked path set, so it is cleared here whatever the
                // outcome. The answer file is removed as well.
                System.Environment.SetEnvironmentVariable("CALBENEX_PICK_FILE", null);
                System.IO.File.Delete(answer);
            }
        }

        [Fact]
        public void PersonalDocuments_AddsViewsAndDownloadsAnAttachment()
        {
            var file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Permit.PDF");
            System.IO.File.WriteAllText(file, "%PDF-1.4\n%%EOF\n");
            try
            {
                var host = TestSession.OpenMenu("personaldocuments", "resource");
                host.Run("tap Add Document");
                host.Run("type PersonalDocumentDescriptionEntry Work permit");
                host.Run("tap PersonalDocumentDescriptionDropdown");
                host.Run("tap Work Permit");
                // An extension that is only part of an allowed one is refused; an allowed one in upper case is taken.
                AttachAfterAPartialExtensionIsRefused(host, file);
                host.Run("tap Save");
                var saved = LastBody("SaveDocsInfoRequest");
                Assert.Contains("\"Description\":\"Work permit\"", saved);
                Assert.Contains("filename=Permit.PDF", saved);
                // The detail command opens the first listed attachment, passport.pdf. Its download
                // sends AttachmentID 9101 and shows the file in a web view.
                host.Run("tap ResourcePersonalDocumentListPageDetailPageCommand");
                Assert.Contains("dataLabel: passport.pdf", host.Show());
                host.Run("tap PersonalDocumentDownloadFileButton");
                Assert.Contains("\"AttachmentID\":9101", LastBody("DownloadAttachmentRequest"));
                Assert.Contains("WebView AttachmentHelper_WebView", host.Show());
            }
            finally
            {
                System.Environment.SetEnvironmentVariable("CALBENEX_PICK_FILE", null);
            }
        }

        [Fact]
        public void PersonalDocuments_AttachesAPhotoKeptAtItsSize()
        {
            var file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "photo.jpg");
            System.IO.File.WriteAllText(file, "photo bytes");
            // The path is set before the photo button, because taking a photo reads the same
            // variable as attaching a file.
            System.Environment.SetEnvironmentVariable("CALBENEX_PICK_FILE", file);
            try
            {
                var host = TestSession.OpenMenu("personaldocuments", "resource");
                host.Run("tap Add Document");
                host.Run("type PersonalDocumentDescriptionEntry Work permit");
                host.Run("tap PersonalDocumentDescriptionDropdown");
                host.Run("tap Work Permit");
                // Cancel in the size prompt keeps the photo as taken.
                host.Run("tap PersonalDocumentTakePhotoButton");
                // Cancel in the size prompt keeps the bytes unchanged. The saved body still holds
                // the file's text as written.
                host.Run("Cancel");
                host.Run("tap Save");
                Assert.Contains("photo bytes", LastBody("SaveDocsInfoRequest"));
            }
            finally
            {
                System.Environment.SetEnvironmentVariable("CALBENEX_PICK_FILE", null);
            }
        }

        [Fact]
        public void DocumentsToSign_ListsSowAndChangeRequestDocumentsAndSignsOne()
        {
            var host = TestSession.SignIn();
            // The left-menu header opens the documents-to-sign tabs. Each tab reloads the list
            // with its own tab number, 5 for Change Request.
            host.Run("tap leftNavHeaderDocusign");
            host.Run("tap Change Request");
            Assert.Contains("Statement of Work - Data Migration.pdf | ENG-5102 Data Migration | Change Request | 03/09/2026", host.Show());
            Assert.Contains("\"DocumentTab\":5", LastBody("DocumentDashletDataRequest"));
            // Back leaves the list, so the menu is opened again before the other tab is chosen.
            host.Run("back");
            host.Run("tap leftNavHeaderDocusign");
            host.Run("tap Statement of Work");
            Assert.Contains("Statement of Work - Network Upgrade.pdf | SOW-4101 Network Upgrade | 03/02/2026", host.Show());
            host.Run("tap DocusignListSignButton");
            Assert.Contains("WebView: https://signing.example/envelopes/6a1f0c2e", host.Show());
            // The signer finishes: the signing service sends the web view to the return URL.
            int mark = TestSession.Server.Received.Count;
            // Here the return URL is on another host than the local server, yet it still ends
            // signing.
            host.Run("browse https://app.example/docusign/return?event=signing_complete");
            // Project documents report their status through their own operation, apart from the
            // enrollment one. The full envelope id goes with it.
            var signed = LastBody("ProcessSOWDocuSignStatusRequest");
            Assert.Contains("\"DocuSignEvent\":\"SIGNCOMPLETE\"", signed);
            Assert.Contains("\"EnvelopID\":\"6a1f0c2e-3b4d-4e5f-8a9b-0c1d2e3f4a5b\"", signed);
            Assert.Contains("DocusignListPage", host.Show());
            // The list is asked for again, so the signed document leaves it.
            Assert.Contains(SentSince(mark), r => r.Operation == "DocumentDashletDataRequest");
        }

        [Fact]
        public void Acknowledgement_PendingAtSignInAsksToConfirmADeclineAndSavesTheAcknowledgement()
        {
            // A pending answer with no message fills nothing and reports no technical problem.
            TestSession.Serve("ResourceAcknowledgementRequest", "{\"ResultSuccess\":true,\"IsResourceAcknowledgementPending\":true}");
            int mark = TestSession.Server.Received.Count;
            AndroidHost host;
            // With toTheDashboard false, sign-in stops on the acknowledgement page rather than
            // going on to the dashboard.
            try { host = TestSession.SignIn("acknowledging", toTheDashboard: false); }
            finally { TestSession.Serve("ResourceAcknowledgementRequest"); }
            host.Run("tap declineRadioButton");
            Assert.DoesNotContain("technical problem", host.Show());
            // No error may be logged after the mark, beyond showing no technical-problem message.
            Assert.DoesNotContain(SentSince(mark), r => r.Operation == "LogErrorRequest");
            // Signing in again with the default answer fills the acknowledgement text into the
            // page's web view.
            host = TestSession.SignIn("acknowledging", toTheDashboard: false);
            Assert.Contains("WebView: I confirm that I have read the Northwind Health code of conduct.", host.Show());
            int saves = TestSession.Server.Received.Count(r => r.Operation == "SaveResourceAcknowledgementAcceptanceRequest");
            host.Run("tap declineRadioButton");
            host.Run("tap Acknowldege_Continue_Button");
            Assert.Contains("Declining means you cannot work on Northwind Health projects.", host.Show());
            // Cancel in the decline confirmation sends no save. The count of saves is unchanged.
            host.Run("Cancel");
            Assert.Equal(saves, TestSession.Server.Received.Count(r => r.Operation == "SaveResourceAcknowledgementAcceptanceRequest"));
            host.Run("tap ackRadioButton");
            host.Run("tap Acknowldege_Continue_Button");
            // Acknowledging sends Acknowledged true. The main page then replaces the
            // acknowledgement page.
            Assert.Contains("\"Acknowledged\":true", LastBody("SaveResourceAcknowledgementAcceptanceRequest"));
            Assert.True(host.Application.MainPage is CalbeNex.Views.MainPage);
            // A save answer still pending but with no next message reports no technical problem either.
            TestSession.Serve("SaveResourceAcknowledgementAcceptanceRequest", "{\"ResultSuccess\":true,\"IsResourceAcknowledgementPending\":true}");
            try
            {
                host = TestSession.SignIn("acknowledging", toTheDashboard: false);
                // The mark is taken after sign-in so that only Continue and what follows are
                // checked for logged errors.
                mark = TestSession.Server.Received.Count;
                host.Run("tap Acknowldege_Continue_Button");
            }
            finally { TestSession.Serve("SaveResourceAcknowledgementAcceptanceRequest"); }
            host.Run("tap declineRadioButton");
            Assert.DoesNotContain("technical problem", host.Show());
            Assert.DoesNotContain(SentSince(mark), r => r.Operation == "LogErrorRequest");
        }

        [Fact]
        public void RequiredDocuments_ListsTheSuppliersDocuments()
        {
            var host = TestSession.OpenMenu("requireddocuments", "supplier");
            var page = host.Show();
            Assert.Contains("headerLabel: Required Documents", page);
            Assert.Contains("Document: Certificate of Insurance | Entity: Ortiz Staffing | Signed Date: 02/14/2026 | Status: Approved", page);
            // Run returns the page text after the command. View opens the document's detail, and
            // back returns to the list.
            Assert.Contains("dataLabel: Certificate of Insurance", host.Run("tap View"));
            host.Run("back");
            // Sign asks for the supplier's document and opens its signing.
            Assert.Contains("WebView: https://signing.example/envelopes/c41d5e7a", host.Run("tap ViewDocusignPageDocumentSignButton"));
            // The sign request asks for the supplier's document by its id, 302. The comma keeps
            // that id from matching a longer number.
            Assert.Contains("\"DocId\":302,", LastBody("ResourceDocumentInfoRequest"));
            host.Run("back");
            // The search icon opens the filter; its Search reloads the list with the filter's values.
            host.Run("tap searchButton");
            host.Run("type FilterTimesheetMinStartDateEntry 2026-01-15");
            host.Run("tap FilterCommonSearchButton");
            // The typed date is sent with a midnight time part added.
            Assert.Contains("\"MinSignDate\":\"2026-01-15T00:00:00\"", LastBody("FilterSupplierDocumentRequest"));
            // The left menu answers again.
            host.Run("menu");
            // The menu command reopens the left menu. Choosing an entry shows its page under the
            // == heading.
            Assert.Contains("== DiversityCertificationListPage", host.Run("tap Diversity Certifications"));
        }

        [Fact]
        public void DiversityCertifications_ListsThem()
        {
            var host = TestSession.OpenMenu("diversitycertifications", "supplier");
            var page = host.Show();
            Assert.Contains("headerLabel: Diversity Certifications", page);
            Assert.Contains("Document: Minority Business Certificate | Description: Uploaded for review | Selected: Pending", page);
            // The right arrow opens the certification's detail. Its Attachments tab must load
            // without an error message.
            Assert.Contains("dataLabel: Renew yearly", host.Run("tap DocumentsListPagePageRightArrowImageButton"));
            // Its Attachments tab lists the document's attachments under the Add button.
            Assert.DoesNotContain("technical problem", host.Run("tap Attachments"));
            page = host.Show();
            Assert.Contains("Button: Add Attachment", page);
            Assert.Contains("File Name: Insurance Certificate.pdf", page);
            // The no-result label is absent, so the attachment list is not empty.
            Assert.DoesNotContain("NotResultLabel", page);

            // A row's Edit opens the attachment form filled from it; Submit saves it under its AttachmentID.
            var mark = TestSession.Server.Received.Count;
            Assert.Contains("AddAttachmentFileNameValueLabel: Insurance Certificate.pdf", host.Run("tap Edit"));
            host.Run("type AddAttachmentIssuingAuthorityEntry WBENC Region 4");
            host.Run("tap Submit");
            // Sent, from the mark, finds this Submit's save. The edited row keeps its
            // AttachmentID, 611.
            var saved = Sent(mark, "SaveDocumentAttachmentRequest").Body;
            Assert.Contains("\"AttachmentID\":611", saved);
            Assert.Contains("\"IssuingAuthority\":\"WBENC Region 4\"", saved);

            // Add Attachment opens it empty; a new attachment is refused without a file.
            mark = TestSession.Server.Received.Count;
            host.Run("tap Add Attachment");
            // A new attachment without a file is refused on Submit. OK dismisses the message
            // before a file is attached.
            Assert.Contains("Attach a file before you save.", host.Run("tap Submit"));
            host.Run("OK");
            var file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "certificate.pdf");
            System.IO.File.WriteAllText(file, "%PDF-1.4\n%%EOF\n");
            System.Environment.SetEnvironmentVariable("CALBENEX_PICK_FILE", file);
            try
            {
                // Here the picked path is cleared right after the one tap, unlike the helper,
                // which leaves it set.
                host.Run("tap Attach File");
            }
            finally
            {
                System.Environment.SetEnvironmentVariable("CALBENEX_PICK_FILE", null);
            }
            host.Run("type AddAttachmentDescriptionTelnotraEditor Renewed certificate");
            host.Run("tap Submit");
            saved = Sent(mark, "SaveDocumentAttachmentRequest").Body;
            // A new attachment is sent with AttachmentID 0, along with the picked file's name and
            // the typed description.
            Assert.Contains("\"AttachmentID\":0", saved);
            Assert.Contains("\"ActualFileName\":\"certificate.pdf\"", saved);
            Assert.Contains("\"Description\":\"Renewed certificate\"", saved);

            // A row's Cancel goes back to the list.
            Assert.Contains("== DiversityCertificationListPage", host.Run("tap Cancel"));
        }

        [Fact]
        public void ProjectAndPendingDocuments_ListTheResourcesProjects()
        {
            // Project documents and pending documents each list the resource's projects. The
            // pending list adds the enrollment status, the pending count and a Pending Documents
            // entry.
            var page = TestSession.OpenMenu("projectdocuments", "resource").Show();
            Assert.Contains("Project: Data Center Move | Version: 1 | Status: Active", page);
            page = TestSession.OpenMenu("pendingdocuments", "resource").Show();
            Assert.Contains("Project: Data Center Move | Version: 1 | Status: Active | Enrollment Status: In Progress | 2 | Pending Documents", page);
            // The pending list is asked for with IsPendingDocuments true, the flag that sets it
            // apart from the project documents list.
            Assert.Contains("\"IsPendingDocuments\":true", LastBody("GetEnrollmentListByDivisionRequest"));
        }
    }
}
