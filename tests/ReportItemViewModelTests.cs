/*
 * Tests the selection rules of a report tree. Selecting a node selects everything below it, and
 * clearing a child clears its ancestors but not its siblings. A parent becomes selected only once
 * all its children are. Each test builds the same three-level tree through CreateTree, sets
 * IsSelected on one node and checks the others. The last test checks that
 * GetReportsDataSetsRecursively returns the data sets of selected leaves in tree order.
 */
using System.Collections.Generic;
using Symenex.Reports.ViewModels;
using Xunit;

namespace Symenex.Reports.Tests
{
    public class ReportItemViewModelTests
    {
        /// <summary>
        /// Builds root → one category → two leaves and returns the root, handing back the inner
        /// nodes through the out parameters. The first leaf carries two data sets and the second
        /// one, so a result list shows which leaves contributed.
        /// </summary>
        private static ReportItemViewModel CreateTree(out ReportItemViewModel category, out ReportItemViewModel first, out ReportItemViewModel second)
        {
            ReportItemViewModel root = new ReportItemViewModel();
            category = root.AddItem("ErrorsDefinedTerms");
            first = category.AddItem("TermsDefinedNotUsed");
            first.DataSets = new[] { "A", "B" };
            second = category.AddItem("TermsUsedNotDefined");
            second.DataSets = new[] { "C" };
            return root;
        }

        [Fact]
        public void SelectingAParentSelectsAllItsChildrenAndClearingClearsThem()
        {
            ReportItemViewModel root = CreateTree(out ReportItemViewModel category, out ReportItemViewModel first, out ReportItemViewModel second);

            root.IsSelected = true;
            Assert.True(category.IsSelected && first.IsSelected && second.IsSelected);

            root.IsSelected = false;
            Assert.False(category.IsSelected || first.IsSelected || second.IsSelected);
        }

        [Fact]
        public void ClearingAChildClearsItsParentsButNotItsSiblings()
        {
            ReportItemViewModel root = CreateTree(out ReportItemViewModel category, out ReportItemViewModel first, out ReportItemViewModel second);
            root.IsSelected = true;

            first.IsSelected = false;

            // Clearing one leaf is expected to clear both the category and the root, while the
            // sibling leaf keeps its selection.
            Assert.False(root.IsSelected);
            Assert.False(category.IsSelected);
            Assert.True(second.IsSelected);
        }

        [Fact]
        public void SelectingTheLastChildSelectsItsParentsAndOnlyThen()
        {
            ReportItemViewModel root = CreateTree(out ReportItemViewModel category, out ReportItemViewModel first, out ReportItemViewModel second);

            // With only one of the two children selected, the category must stay cleared.
            first.IsSelected = true;
            Assert.False(category.IsSelected);

            second.IsSelected = true;
            Assert.True(category.IsSelected);
            Assert.True(root.IsSelected);
        }

        [Fact]
        public void GetReportsDataSetsRecursivelyGivesTheDataSetsOfSelectedItemsInOrder()
        {
            ReportItemViewModel root = CreateTree(out ReportItemViewModel category, out ReportItemViewModel first, out ReportItemViewModel second);
            // With nothing selected, the list is empty rather than null.
            Assert.Empty(root.GetReportsDataSetsRecursively());

            second.IsSelected = true;
            Assert.Equal(new List<string> { "C" }, root.GetReportsDataSetsRecursively());

            // Although first is selected after second, its data sets "A", "B" come before "C", so
            // the order follows the children's order in the tree, not the order of selection.
            first.IsSelected = true;
            Assert.Equal(new List<string> { "A", "B", "C" }, root.GetReportsDataSetsRecursively());
        }
    }
}
