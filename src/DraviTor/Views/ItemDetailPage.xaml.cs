/*
 * Shows one contact record bound to an ItemDetailViewModel and turns its fields into actions:
 * sharing a vCard file, dialling, texting and mailing. The constructor that takes a view model
 * shows each phone icon only when its number holds non-blank text. The handlers read the same
 * viewModel.Item the page is bound to. Calls and texts pass numbers through formatTelNumber, which
 * drops spaces and rewrites a leading 0 as +33.
 */
using DraviTor.ViewModels;
using System;
using System.ComponentModel;
using System.IO;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DraviTor.Views
{
    [DesignTimeVisible(false)]
    public partial class ItemDetailPage : ContentPage
    {

		/// <summary>
		/// Holds the same object that is set as BindingContext, so the click handlers read the
		/// bound Item through it.
		/// </summary>
		ItemDetailViewModel viewModel;

        public ItemDetailPage(ItemDetailViewModel viewModel)
        {
            InitializeComponent();

            BindingContext = this.viewModel = viewModel;

            // A null model or Item leaves both icons at whatever visibility the XAML gives them.
            if (viewModel != null && viewModel.Item != null)
            {
                imgTelMobile.IsVisible = !string.IsNullOrEmpty(viewModel.Item.TelMobile?.Trim());
                imgTel2.IsVisible = !string.IsNullOrEmpty(viewModel.Item.Tel2?.Trim());
            }
        }

        /// <summary>
        /// Binds an empty Item so the page can be built without arguments; icon visibility is not
        /// adjusted here.
        /// </summary>
        public ItemDetailPage()
        {
            InitializeComponent();

            viewModel = new ItemDetailViewModel(new DraviTor.Models.Item());
            BindingContext = viewModel;
        }
        async void Button_Clicked(System.Object sender, System.EventArgs e)
        {
            // The company name becomes the file name, so sharing two contacts of the same company
            // writes to the same cache file.
            string contactVcfName = String.Format("{0}.vcf",viewModel.Item.NomEntreprise);
            // Builds vCard 3.0 text with CRLF line breaks; the address argument fills both the ADR
            // and LABEL lines, and REV takes the current local time as a compact timestamp.
            string vcard = string.Format("\r\nBEGIN:VCARD"
                                        + "\r\nVERSION:3.0"
                                        + "\r\nN:{0};{1}"
                                        + "\r\nFN:{3}"
                                        + "\r\nORG:{4}"
                                        + "\r\nTITLE:"
                                        + "\r\nTEL;TYPE=WORK;VOICE:{5}"
                                        + "\r\nTEL;TYPE=HOME;VOICE:{6}"
                                        + "\r\nADR;TYPE=WORK:;;{7}"
                                        + "\r\nLABEL;TYPE=WORK:{7}"
                                        + "\r\nEMAIL;TYPE=PREF,INTERNET:{8}"
                                        + "\r\nREV:{9}" +
                                        "\r\nEND:VCARD",

                                            viewModel.Item.Nom_Referent,    // {0}
                                            viewModel.Item.Prenom_Referent, // {1}
                                            "",                             // {2}
                                            viewModel.Item.NomReferent,     // {3} => will be at the top
                                            viewModel.Item.NomEntreprise,   // {4}
                                            viewModel.Item.TelMobile,       // {5}
                                            viewModel.Item.Tel2,            // {6}
                                            viewModel.Item.Adresse,         // {7}
                                            viewModel.Item.Mail,            // {8}
                                            DateTime.Now.ToString("yyyyMMddTHHmmssZ")   //{9}
                                            );
            // The file is written to the app cache directory, replacing any file of that name,
            // then handed to the platform share sheet by its path.
            string contactFilePath = Path.Combine(FileSystem.CacheDirectory, contactVcfName);
            File.WriteAllText(contactFilePath, vcard);


            await Share.RequestAsync(new ShareFileRequest
            {
                Title = "Contact " + viewModel.Item.NomEntreprise,
                File = new ShareFile(contactFilePath)
            });

        }
        // send a Call
        void ButtonTel_Clicked(System.Object sender, System.EventArgs e)
        {
            // Any exception from building or opening the URI is caught and discarded, so the tap
            // then has no visible effect.
            try
            {
                // The mobile number takes priority; Tel2 is dialled only when the mobile is null,
                // empty or whitespace.
                if (!string.IsNullOrEmpty(viewModel.Item.TelMobile?.Trim()))
                {
                    Device.OpenUri(new Uri("tel:" + formatTelNumber(viewModel.Item.TelMobile)));
                }
                else if (!string.IsNullOrEmpty(viewModel.Item.Tel2?.Trim()))
                { 
                    Device.OpenUri(new Uri("tel:" + formatTelNumber(viewModel.Item.Tel2)));
                }
                else
                {
                    DisplayAlert("Info", "aucun numéro de téléphone dans la fiche...", "OK");
                }
            }
            catch (System.Exception)
            {
            }
        }
        // send an SMS
        void ButtonSMS_Clicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Only the mobile number is used for texting; Tel2 is not a fallback here.
                if (!string.IsNullOrEmpty(viewModel.Item.TelMobile?.Trim()))
                {
                    Device.OpenUri(new Uri("sms:" + formatTelNumber(viewModel.Item.TelMobile)));
                }
                else
                {
                    DisplayAlert("Info", "Action impossible - aucun numéro de téléphone mobile dans la fiche...", "OK");
                }
            }
            catch (Exception)
            {
            }
        }
        // send an email
        void ButtonMail_Clicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                // The address is appended as it is; a null Mail gives a bare mailto: URI.
                Device.OpenUri(new Uri("mailto:" + viewModel.Item.Mail));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Turns a number into dialable form: spaces are removed and a leading 0 becomes +33, so
        /// "06 12 34 56 78" gives "+33612345678", while "+44 20 7946" gives "+44207946".
        /// </summary>
        private string formatTelNumber(string tel)
        {
            string Result = string.Empty;
            // Null, empty or one-character input returns an empty string, which leaves the
            // caller's URI as just its scheme.
            if (!string.IsNullOrEmpty(tel) && tel.Length > 1)
            {
                if (tel.StartsWith("0"))
                {
                    // Spaces are removed before Substring(1), so index 0 is still the leading 0
                    // and only that digit is dropped.
                    Result = "+33" + tel.Replace(" ", "").Substring(1);
                }
                else
                {
                    Result = tel.Replace(" ", "");
                }
            }
            return Result;
        }
    }
}
