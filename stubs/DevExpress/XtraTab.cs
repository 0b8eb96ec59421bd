// Stand-in for the control suite's tab control (DevExpress.XtraTab): a TabControl whose pages are TabPages, which
// tells when its selected page changes, with the page before. A page chosen as the selected one before it is
// added (as a designer's code does) is selected once it is added; while the control is being initialized it
// tells of no change, and the page selected when initialization ends is the one that it starts from.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
    /// <summary>A page of a tab control: a TabPage whose text is its tab's caption.</summary>
    public class XtraTabPage : TabPage
    {
    }

    /// <summary>The selected page of a tab control changed.</summary>
    public class TabPageChangedEventArgs : EventArgs
    {
        public TabPageChangedEventArgs(XtraTabPage prevPage, XtraTabPage page)
        {
            PrevPage = prevPage;
            Page = page;
        }

        /// <summary>The page selected before; null when none was.</summary>
        public XtraTabPage PrevPage { get; }

        /// <summary>The page selected now; null when the control has no pages left.</summary>
        public XtraTabPage Page { get; }
    }

    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);

    /// <summary>
    /// A control of tabbed pages: a TabControl whose <see cref="TabControl.TabPages"/> take XtraTabPages, and
    /// which raises SelectedPageChanged when another page is selected, by a click or by code.
    /// </summary>
    public class XtraTabControl : TabControl, ISupportInitialize
    {
        private XtraTabPage selectedPage;
        private XtraTabPage pendingPage;
        private bool initializing;

        /// <summary>
        /// The page whose tab is selected; null when the control has no pages. A page that the control does not
        /// have yet is selected when it is added.
        /// </summary>
        public XtraTabPage SelectedTabPage
        {
            get => SelectedTab as XtraTabPage;
            set
            {
                if (value == null || !TabPages.Contains(value))
                {
                    pendingPage = value;
                    return;
                }
                pendingPage = null;
                SelectedTab = value;
                OnSelectedPageMoved();
            }
        }

        public event TabPageChangedEventHandler SelectedPageChanged;

        /// <summary>Stops telling of selection changes until <see cref="EndInit"/>.</summary>
        public void BeginInit() => initializing = true;

        /// <summary>Selects the page chosen before it was added, if it was, and starts telling of changes from the selected page.</summary>
        public void EndInit()
        {
            if (pendingPage != null && TabPages.Contains(pendingPage))
            {
                SelectedTab = pendingPage;
                pendingPage = null;
            }
            initializing = false;
            selectedPage = SelectedTabPage;
        }

        /// <summary>
        /// Selects an added page that was chosen before it was added. The first page that the control gets is
        /// selected without an event: the control had none to change from.
        /// </summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control != null && e.Control == pendingPage)
            {
                pendingPage = null;
                SelectedTab = (TabPage)e.Control;
                OnSelectedPageMoved();
            }
            selectedPage = selectedPage ?? SelectedTabPage;
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            OnSelectedPageMoved();
        }

        /// <summary>Raises SelectedPageChanged when the selected page is not the one that it last told of.</summary>
        private void OnSelectedPageMoved()
        {
            XtraTabPage page = SelectedTabPage;
            if (initializing || page == selectedPage)
            {
                return;
            }
            XtraTabPage prevPage = selectedPage;
            selectedPage = page;
            SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs(prevPage, page));
        }
    }
}

namespace DevExpress.XtraPdfViewer
{
    /// <summary>The control suite's PDF viewer; present so that the namespace resolves for the add-in's using lines.</summary>
    public class PdfViewer : Control
    {
    }
}
