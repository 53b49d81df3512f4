using System;

namespace SampleBrowser.Models
{
    /// <summary>
    /// A line of the search history: the formatted condition and the text shown for it.
    /// </summary>
    public class SearchHistory
    {
        public string HistoryConditions { get; set; }

        public string HistoryDisplayName { get; set; }
    }

    /// <summary>
    /// A saved search: the formatted condition and the text shown for it.
    /// </summary>
    public class FavoriteSearchesItem
    {
        public string FavoriteSearchesItemValue { get; set; }

        public string FavoriteSearchesItemText { get; set; }
    }

    /// <summary>
    /// A check-list entry of the filter panel: the text shown, and the value searched for.
    /// </summary>
    public abstract class ConditionItem : NotifyPropertyChangedBase
    {
        private bool isChecked;

        public bool IsChecked
        {
            get { return this.isChecked; }
            set { this.isChecked = value; this.NotifyPropertyChanged(p => p.IsChecked); }
        }

        private string text;

        protected string Text
        {
            get { return this.text; }
            set { this.text = value; this.RaisePropertyChanged(this.TextPropertyName); }
        }

        protected string Value { get; set; }

        protected abstract string TextPropertyName { get; }
    }

    public class VsVersionItem : ConditionItem
    {
        public string VsVersionItemText { get { return this.Text; } set { this.Text = value; } }

        public string VsVersionItemValue { get { return this.Value; } set { this.Value = value; } }

        protected override string TextPropertyName { get { return "VsVersionItemText"; } }
    }

    public class AffiliationItem : ConditionItem
    {
        public string AffiliationItemText { get { return this.Text; } set { this.Text = value; } }

        public string AffiliationItemValue { get { return this.Value; } set { this.Value = value; } }

        protected override string TextPropertyName { get { return "AffiliationItemText"; } }
    }

    public class LanguageItem : ConditionItem
    {
        public string LanguageItemText { get { return this.Text; } set { this.Text = value; } }

        public string LanguageItemValue { get { return this.Value; } set { this.Value = value; } }

        protected override string TextPropertyName { get { return "LanguageItemText"; } }
    }

    public class TechnologyItem : ConditionItem
    {
        public string TechnologyItemText { get { return this.Text; } set { this.Text = value; } }

        public string TechnologyItemValue { get { return this.Value; } set { this.Value = value; } }

        protected override string TextPropertyName { get { return "TechnologyItemText"; } }
    }

    /// <summary>
    /// A featured entry; its value is a formatted condition.
    /// </summary>
    public class FeaturedSamplesItem : ConditionItem
    {
        public string FeaturedSamplesItemText { get { return this.Text; } set { this.Text = value; } }

        public string FeaturedSamplesItemValue { get { return this.Value; } set { this.Value = value; } }

        protected override string TextPropertyName { get { return "FeaturedSamplesItemText"; } }
    }

    /// <summary>
    /// A tweet about the selected result.
    /// </summary>
    public class Tweet
    {
        public string Title { get; set; }

        public Uri Image { get; set; }

        public Uri Link { get; set; }
    }

    /// <summary>
    /// An item of an RSS feed.
    /// </summary>
    public class RssFeedItem
    {
        public int ChannelId { get; set; }

        public int ItemId { get; set; }

        public string Title { get; set; }

        public string Link { get; set; }

        public string Description { get; set; }
    }
}
