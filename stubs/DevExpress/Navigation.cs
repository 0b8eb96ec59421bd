// Stand-in for the control suite's tab pane (DevExpress.XtraBars.Navigation): a TabControl whose pages are
// TabPages with a caption, and which tells when its selected page changes, with the page before.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Navigation
{
    /// <summary>A page of a navigation control: a TabPage whose caption is its tab's text.</summary>
    public class NavigationPageBase : TabPage
    {
        public string Caption
        {
            get => Text;
            set => Text = value;
        }
    }

    /// <summary>A page of a tab pane.</summary>
    public class TabNavigationPage : NavigationPageBase
    {
    }

    /// <summary>The selected page of a tab pane changed.</summary>
    public class SelectedPageChangedEventArgs : EventArgs
    {
        public SelectedPageChangedEventArgs(NavigationPageBase oldPage, NavigationPageBase page)
        {
            OldPage = oldPage;
            Page = page;
        }

        /// <summary>The page selected before; null when none was.</summary>
        public NavigationPageBase OldPage { get; }

        /// <summary>The page selected now.</summary>
        public NavigationPageBase Page { get; }
    }

    public delegate void SelectedPageChangedEventHandler(object sender, SelectedPageChangedEventArgs e);

    /// <summary>The pages of a tab pane, in their tabs' order.</summary>
    public class NavigationPageCollection : IEnumerable<NavigationPageBase>
    {
        private readonly TabControl owner;

        internal NavigationPageCollection(TabControl owner) { this.owner = owner; }

        public int Count => owner.TabPages.Count;

        public NavigationPageBase this[int index] => (NavigationPageBase)owner.TabPages[index];

        /// <summary>Adds a page's tab after the others; a page that the pane has already stays where it is.</summary>
        public void Add(NavigationPageBase page)
        {
            if (!owner.TabPages.Contains(page))
            {
                owner.TabPages.Add(page);
            }
        }

        public void AddRange(NavigationPageBase[] pages)
        {
            foreach (NavigationPageBase page in pages)
            {
                Add(page);
            }
        }

        public bool Contains(NavigationPageBase page) => owner.TabPages.Contains(page);

        public IEnumerator<NavigationPageBase> GetEnumerator() => owner.TabPages.OfType<NavigationPageBase>().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>A pane of tabbed pages: a TabControl that raises SelectedPageChanged when another page is selected, by a click or by code.</summary>
    public class TabPane : TabControl
    {
        private NavigationPageBase selectedPage;

        public TabPane() { Pages = new NavigationPageCollection(this); }

        public NavigationPageCollection Pages { get; }

        /// <summary>The page whose tab is selected; null when the pane has no pages.</summary>
        public NavigationPageBase SelectedPage
        {
            get => SelectedTab as NavigationPageBase;
            set
            {
                SelectedTab = value;
                OnSelectedPageMoved();
            }
        }

        public event SelectedPageChangedEventHandler SelectedPageChanged;

        /// <summary>The first page that a pane gets is selected without an event: the pane had none to change from.</summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            selectedPage = selectedPage ?? SelectedPage;
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            OnSelectedPageMoved();
        }

        /// <summary>Raises SelectedPageChanged when the selected page is not the one that it last told of.</summary>
        private void OnSelectedPageMoved()
        {
            NavigationPageBase page = SelectedPage;
            if (page == selectedPage)
            {
                return;
            }
            NavigationPageBase oldPage = selectedPage;
            selectedPage = page;
            SelectedPageChanged?.Invoke(this, new SelectedPageChangedEventArgs(oldPage, page));
        }
    }
}
