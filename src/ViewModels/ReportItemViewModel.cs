/*
 * A node in a tree of selectable reports, where selection spreads both ways. Setting IsSelected
 * pushes the same value down to every descendant. Clearing a node clears each ancestor up to the
 * root, and selecting one asks its parent to become selected once all its children are. Nodes are
 * built through AddItem, which sets the parent link that upward spreading relies on.
 * GetReportsDataSetsRecursively then gathers the data set names of selected nodes in depth-first
 * order.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Symenex.Common.WPF.ViewModels;
using Symenex.Reports.Properties;

namespace Symenex.Reports.ViewModels
{
    public class ReportItemViewModel : ViewModelBase
    {
        /// <summary>
        /// Null for a root node; set only by the constructor, and needed for selection to spread
        /// upward.
        /// </summary>
        private ReportItemViewModel parent;
        private bool isSelected;
        private string name;
        private ObservableCollection<ReportItemViewModel> items;

        /// <summary>
        /// Names contributed to GetReportsDataSetsRecursively, but only while this node is
        /// selected.
        /// </summary>
        public string[] DataSets { get; set; }

        public ReportItemViewModel()
        {
        }

        public ReportItemViewModel(ReportItemViewModel parent)
        {
            this.parent = parent;
        }

        public ReportItemViewModel Parent => this.parent;

        public bool IsSelected
        {
            get { return this.isSelected; }
            set
            {
                if (this.isSelected == value)
                {
                    return;
                }

                this.isSelected = value;
                this.OnPropertyChanged("IsSelected");

                if (this.Items != null)
                {
                    // Going through the property, not the field, makes each child repeat the whole
                    // cascade on its own subtree and ancestors.
                    foreach (ReportItemViewModel item in this.Items)
                    {
                        item.IsSelected = value;
                    }
                }

                // unselect the parent and all the grandparents up to the root
                if (!value)
                {
                    this.DeselectParent();
                }

                // When selecting, each child that turns true asks this parent to re-check; the
                // parent only becomes selected after the last unselected child turns true.
                if (this.Parent != null)
                {
                    if (value)
                    {
                        this.parent.TrySelectParent();
                    }
                }
            }
        }

        public string Name
        {
            get { return this.name; }
            set
            {
                if (this.name == value)
                {
                    return;
                }

                this.name = value;
                this.OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Localized text found by using Name as the resource key; ResourceManager.GetString
        /// returns null when no such key exists.
        /// </summary>
        public string UIName => Resources.ResourceManager.GetString(this.name);

        public ObservableCollection<ReportItemViewModel> Items
        {
            get { return this.items; }
            set
            {
                if (this.items == value)
                {
                    return;
                }

                this.items = value;
                this.OnPropertyChanged("Items");
            }
        }

        /// <summary>
        /// Creates Items on first use, and gives the child this node as its parent so selection can
        /// spread up from it. Returns the child so callers can nest further or set its DataSets.
        /// </summary>
        public ReportItemViewModel AddItem(string Name)
        {
            if (this.Items == null)
            {
                this.Items = new ObservableCollection<ReportItemViewModel>();
            }

            ReportItemViewModel reportItem = new ReportItemViewModel(this);
            reportItem.Name = Name;
            this.Items.Add(reportItem);
            return reportItem;
        }

        /// <summary>
        /// Walks up to the root first, then clears each node on the way back down. It writes the
        /// field directly, so siblings and their subtrees keep their state.
        /// </summary>
        private void DeselectParent()
        {
            if (this.Parent != null)
            {
                this.Parent.DeselectParent();
            }

            this.isSelected = false;
            this.OnPropertyChanged("IsSelected");
        }

        /// <summary>
        /// Marks this node selected only when every child is selected; a node with null Items
        /// counts as complete. Writing the field directly avoids cascading the value back down.
        /// </summary>
        private void TrySelectParent()
        {
            if (this.Items != null)
            {
                foreach (ReportItemViewModel item in this.Items)
                {
                    if (!item.IsSelected)
                    {
                        // don't select parent if some of the children is not seltected
                        return;
                    }
                }
            }

            // An already selected node ends the upward walk, since its ancestors were settled when
            // it was selected.
            if (this.isSelected)
            {
                // if already selected => do nothing
                return;
            }

            this.isSelected = true;
            this.OnPropertyChanged("IsSelected");
            if (this.Parent != null)
            {
                this.Parent.TrySelectParent();
            }
        }

        /// <summary>
        /// Pre-order gathering with no duplicate removal: unselected root, selected child A with
        /// {"x","y"}, and unselected child B holding selected C {"z"} and unselected D give
        /// ["x","y","z"].
        /// </summary>
        public List<string> GetReportsDataSetsRecursively()
        {
            List<string> lst = new List<string>();

            if (this.IsSelected && this.DataSets != null && this.DataSets.Length > 0)
            {
                lst.AddRange(this.DataSets);
            }

            if (this.Items != null)
            {
                foreach (var item in this.Items)
                {
                    lst.AddRange(item.GetReportsDataSetsRecursively());
                }
            }

            return lst;
        }
    }
}
