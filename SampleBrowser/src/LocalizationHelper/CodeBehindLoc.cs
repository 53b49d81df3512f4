/*
 * Switches the running UI to a new culture by rewriting texts held in static fields of
 * CommonConstants and ConditionsDisplay and in the main window's controls. A control text that
 * still shows the old default is replaced with the new default, so a condition the user chose or
 * typed is kept. After that, the defaults are reset unconditionally and the condition lists are
 * reloaded. The status and error strings are read again, the request window's guideline is
 * reloaded if that window exists, and the expand toggle's tooltip is set.
 * CommonConstants.CurrentResourceManager and OldCulture must be set before the call, because every
 * comparison relies on the old defaults still holding old-language text.
 */
using System;
using System.Linq;
using System.Text;
using SampleBrowser.Common;
using SampleBrowser.Models;
using System.Globalization;


namespace SampleBrowser.LocalizationHelper
{
    public class CodeBehindLoc
    {
         public static void QueryConditionLocUpdate(System.Globalization.CultureInfo culture)
        {
            // The comparison runs against the old default before that default is overwritten.
            // Swapping the two steps would compare against new text and leave the box
            // untranslated.
            if (MainWindow._mainWindow._tooBarControl.conditionTextBox.Text.Contains(CommonConstants.defaultSearchConditionText))
            {
                // The new text is fetched from the resource manager for the requested culture. It
                // then becomes both the default and the box's content.
                CommonConstants.defaultSearchConditionText = SampleBrowser.Common.CommonConstants.CurrentResourceManager.GetString("Condition_Textbox", culture);
                MainWindow._mainWindow._tooBarControl.conditionTextBox.Text = CommonConstants.defaultSearchConditionText;

            }
            // Here the new default comes from CommonConstants.defaultAllVsVersions as that field
            // stands at call time, not from a GetString call.
            if (MainWindow._mainWindow._queryConditonControl._conditionDispaly.VsVersionsDisplayText.Contains(ConditionsDisplay.defaultVsVersionsDisplayText))
            {
                ConditionsDisplay.defaultVsVersionsDisplayText = CommonConstants.defaultAllVsVersions;
                MainWindow._mainWindow._queryConditonControl._conditionDispaly.VsVersionsDisplayText = ConditionsDisplay.defaultVsVersionsDisplayText;
            }
            if (MainWindow._mainWindow._queryConditonControl._conditionDispaly.AuthorConditionDisplayText.Contains(ConditionsDisplay.defaultAuthorDisplayText))
            {
                ConditionsDisplay.defaultAuthorDisplayText = CommonConstants.defaultAllAuthor;
                MainWindow._mainWindow._queryConditonControl._conditionDispaly.AuthorConditionDisplayText = ConditionsDisplay.defaultAuthorDisplayText;
            }
            if (MainWindow._mainWindow._queryConditonControl._conditionDispaly.AffiliationDisplayText.Contains(ConditionsDisplay.defaultAffiliationDisplayText))
            {
                ConditionsDisplay.defaultAffiliationDisplayText = CommonConstants.defaultAllAffiliation;
                MainWindow._mainWindow._queryConditonControl._conditionDispaly.AffiliationDisplayText = ConditionsDisplay.defaultAffiliationDisplayText;
            }
            if (MainWindow._mainWindow._queryConditonControl._conditionDispaly.LanguagesConditionDisplayText.Contains(ConditionsDisplay.defaultLanguagesConditionDisplayText))
            {
                ConditionsDisplay.defaultLanguagesConditionDisplayText = CommonConstants.defaultAllLanguages;
                MainWindow._mainWindow._queryConditonControl._conditionDispaly.LanguagesConditionDisplayText = ConditionsDisplay.defaultLanguagesConditionDisplayText;
            }
            if (MainWindow._mainWindow._queryConditonControl._conditionDispaly.TechnologiesConditionDisplayText.Contains(ConditionsDisplay.defaultTechnologiesConditionDisplayText))
            {
                ConditionsDisplay.defaultTechnologiesConditionDisplayText = CommonConstants.defaultAllTechonologies;
                MainWindow._mainWindow._queryConditonControl._conditionDispaly.TechnologiesConditionDisplayText = ConditionsDisplay.defaultTechnologiesConditionDisplayText;

            }

            // The old featured-samples default is kept before it is overwritten because the
            // summary check further down still needs it.
            string previousFeaturedSamplesDisplayText=ConditionsDisplay.defaultFeaturedSamplesDisplayText;
            // Unlike the other conditions, this uses equality. A chosen feature whose text
            // mentions Internet Explorer is translated on its own branch instead.
            if (MainWindow._mainWindow._queryConditonControl._conditionDispaly.FeaturedSamplesDisplayText == ConditionsDisplay.defaultFeaturedSamplesDisplayText)
            {
                ConditionsDisplay.defaultFeaturedSamplesDisplayText = CommonConstants.defaultAllFeaturedSamples;
                MainWindow._mainWindow._queryConditonControl._conditionDispaly.FeaturedSamplesDisplayText = ConditionsDisplay.defaultFeaturedSamplesDisplayText;
            }
            else if (MainWindow._mainWindow._queryConditonControl._conditionDispaly.FeaturedSamplesDisplayText.Contains("Internet Explorer"))
            {
                MainWindow._mainWindow._queryConditonControl._conditionDispaly.FeaturedSamplesDisplayText = SampleBrowser.Common.CommonConstants.CurrentResourceManager.GetString("Condition_Feature14", culture);            
            }

            // A null summary is left alone. Otherwise the old text is the previous language's
            // featured-samples default (kept above), a space and the "Condition_Samples" word
            // in CommonConstants.OldCulture.
            // When that text is found, the whole summary becomes the default plus the word in the
            // new culture.
            if (MainWindow._mainWindow._downloadCountShow.SuggestRequestShow.CurrentSearchCondtionDisplay != null)
            {
                 if (MainWindow._mainWindow._downloadCountShow.SuggestRequestShow.CurrentSearchCondtionDisplay.Contains(previousFeaturedSamplesDisplayText + ' '+SampleBrowser.Common.CommonConstants.CurrentResourceManager.GetString("Condition_Samples", CommonConstants.OldCulture)))
                {
                    MainWindow._mainWindow._downloadCountShow.SuggestRequestShow.CurrentSearchCondtionDisplay = CommonConstants.defaultAllFeaturedSamples + ' '+SampleBrowser.Common.CommonConstants.CurrentResourceManager.GetString("Condition_Samples", culture);
                }
            }



            //==================initLocalization====================================
            SampleBrowser.Common.CommonConstants.defaultSearchConditionText = SampleBrowser.Common.CommonConstants.CurrentResourceManager.GetString("Condition_Textbox", culture);

            // These defaults are reset even where the control text did not match, so later
            // comparisons see text in the new language.
            ConditionsDisplay.defaultVsVersionsDisplayText = CommonConstants.defaultAllVsVersions;

            ConditionsDisplay.defaultAuthorDisplayText = CommonConstants.defaultAllAuthor;

            ConditionsDisplay.defaultAffiliationDisplayText = CommonConstants.defaultAllAffiliation;

            ConditionsDisplay.defaultLanguagesConditionDisplayText = CommonConstants.defaultAllLanguages;

            ConditionsDisplay.defaultTechnologiesConditionDisplayText = CommonConstants.defaultAllTechonologies;


            ConditionsDisplay.defaultFeaturedSamplesDisplayText = CommonConstants.defaultAllFeaturedSamples;

          
            //====================Load Default =================================

            MainWindow._mainWindow._queryConditonControl.LoadVsVersions(true);
            // The lists are reloaded only after the defaults are reset, so they are built from the
            // new values.
            MainWindow._mainWindow._queryConditonControl.LoadLanguages(true);
            MainWindow._mainWindow._queryConditonControl.LoadTechnologies(true);
            MainWindow._mainWindow._queryConditonControl.LoadAffiliations(true);
            MainWindow._mainWindow._queryConditonControl.LoadAllFeaturedSamples(true);
          
            // DisplayText is tested against the old download-all text, and then, below, against
            // the old cancel-all text. After a replacement here, the second test sees the new
            // text.
            if (MainWindow._mainWindow._downloadAllStatus.DisplayText.Contains(CommonConstants.DownloadAllDisplayText))
            {
                CommonConstants.DownloadAllDisplayText = SampleBrowser.Common.CommonConstants.CurrentResourceManager.GetString("MainStatus_DownloadAll", culture);
                MainWindow._mainWindow._downloadAllStatus.DisplayText = CommonConstants.DownloadAllDisplayText;
            }
            if (MainWindow._mainWindow._downloadAllStatus.DisplayText.Contains(CommonConstants.CancelAllDisplayText))
            {
                CommonConstants.CancelAllDisplayText = SampleBrowser.Common.CommonConstants.CurrentResourceManager.GetString("MainStatus_CancelAll", culture);
                MainWindow._mainWindow._downloadAllStatus.DisplayText =  CommonConstants.CancelAllDisplayText;
            }

            // Both texts are reset whichever one the status showed, so the next culture switch
            // compares against this language.
            CommonConstants.DownloadAllDisplayText = SampleBrowser.Common.CommonConstants.CurrentResourceManager.GetString("MainStatus_DownloadAll", culture);
            CommonConstants.CancelAllDisplayText = SampleBrowser.Common.CommonConstants.CurrentResourceManager.GetString("MainStatus_CancelAll", culture);



            //============refresh the browser document

            if (RequestWindow._requestWindow != null)
            {

                // The guideline is reloaded only when the request window exists. Otherwise it
                // picks up the culture when it is next loaded.
                RequestWindow._requestWindow.LoadGuidelineToWebBrowser();      
            }
           
            // These error messages are read again so they appear in the new language the next time
            // they are shown.
            SampleBrowser.Common.CommonConstants.error_Server = SampleBrowser.Common.CommonConstants.CurrentResourceManager.GetString("Error_Server", culture);

            SampleBrowser.Common.CommonConstants.error_Port = SampleBrowser.Common.CommonConstants.CurrentResourceManager.GetString("Error_Port", culture);

            SampleBrowser.Common.CommonConstants.error_UserName = SampleBrowser.Common.CommonConstants.CurrentResourceManager.GetString("Error_UserName", culture);

            SampleBrowser.Common.CommonConstants.error_Password = SampleBrowser.Common.CommonConstants.CurrentResourceManager.GetString("Error_Password", culture); 

            SampleBrowser.Common.CommonConstants.error_NumFormat = SampleBrowser.Common.CommonConstants.CurrentResourceManager.GetString("Error_NumFormat", culture);

            SampleBrowser.Common.CommonConstants.error_OutRange = SampleBrowser.Common.CommonConstants.CurrentResourceManager.GetString("Error_OutRange", culture); 

            SampleBrowser.Common.CommonConstants.error_FolderCreated = SampleBrowser.Common.CommonConstants.CurrentResourceManager.GetString("Error_FolderCreated", culture);

            SampleBrowser.Common.CommonConstants.error_Occurs = SampleBrowser.Common.CommonConstants.CurrentResourceManager.GetString("Details_ErrorOccurs", culture);

            SampleBrowser.Common.CommonConstants.error_Success = SampleBrowser.Common.CommonConstants.CurrentResourceManager.GetString("Error_Success", culture);
   
            if (MainWindow._mainWindow._queryConditonControl != null)
            {
                // IsChecked is a nullable bool. Comparing it with true treats null as unchecked,
                // which gives the Expand tooltip.
                if (MainWindow._mainWindow._queryConditonControl.expandAllTgBtn.IsChecked == true)
                {
                    MainWindow._mainWindow._queryConditonControl.expandAllTgBtn.ToolTip = CommonConstants.CurrentResourceManager.GetString("Tooltip_Collapse", culture);
                }
                else
                {
                    MainWindow._mainWindow._queryConditonControl.expandAllTgBtn.ToolTip = CommonConstants.CurrentResourceManager.GetString("Tooltip_Expand", culture);
                }
            }   
        }
       
    }
}
