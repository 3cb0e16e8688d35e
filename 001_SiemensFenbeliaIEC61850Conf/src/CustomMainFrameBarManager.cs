using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Tools.XPMenus;

namespace Siemens.Fenbelia.IEC61850Conf
{
    /// <summary>
    /// Dies ist eine selbstdefinierte Klasse, die die Klasse MainFrameBarManager von Syncfusion ableitet.
    /// Es wird in erster Linie die Methode CreateCommandBarManager überschrieben, so dass das Objekt einer 
    /// selbstdefinierten Klasse CustomCommandBarManager erzeugt wird.
    /// Dieses ist notwendig, um ein selbstdefiniertes ContextMenue bearbeiten zu können.
    /// </summary>
    [CLSCompliant(false)]
    public class CustomMainFrameBarManager : MainFrameBarManager
    {
        #region p u b l i c   M e t h o d s

        public CustomMainFrameBarManager()
        {
        }

        public CustomMainFrameBarManager(System.ComponentModel.IContainer container, System.Windows.Forms.Form form)
            : base(container, form)
        {
        }

        /// <summary>
        /// Überschriebene Methode von MainFrameBarManager. 
        /// Es wird sichergestellt, dass ein Objekt der Klasse CustomCommandBarManager erzeugt wird.
        /// </summary>
        protected override void CreateCommandBarManager()
        {
            if (Form != null)
            {
                // Only built when a form is attached; without a form commandBarManager stays unset
                // here, so nothing the custom manager adds (the redirected context menu) is
                // active.
                commandBarManager = new CustomCommandBarManager(Form, this);
            }
        }

        #endregion p u b l i c   M e t h o d s
    }

    /// <summary>
    /// Dies ist eine selbstdefinierte Klasse, die die Klasse CommandBarManager von Syncfusion ableitet.
    /// Es wird die Methode CreateToolbarListPopup() überschrieben, so dass das 
    /// BeforePopup-Ereignis des ParentBarItem auf eine eigene Methode umgeleitet wird.
    /// Das Objekt wird in CustomMainFrameBarManager.CreateCommandBarManager() erzeugt.
    /// </summary>
    [CLSCompliant(false)]
    public class CustomCommandBarManager : CommandBarManager
    {
        private ParentBarItem m_PopupMenu = null;
        #region p u b l i c   M e t h o d s

        /// <summary>
        /// Der Konstruktor zum Erzeugen von Objekten der Klasse CustomCommandBarManager.
        /// </summary>
        /// <param name="form"></param>
        /// <param name="manager"></param>
        public CustomCommandBarManager(System.Windows.Forms.Form form, Syncfusion.Windows.Forms.Tools.XPMenus.BarManager manager)
            :
            base(form, manager)
        {
        }

        /// <summary>
        /// Überschriebene Methode von CommandBarManager. 
        /// Das BeforePopup-Ereignis wird mit On_BeforePopup verbunden, so dass wir 
        /// auf das BeforePopup-Ereignis des PopupMenu reagieren können.
        /// </summary>
        protected override ToolbarListPopupMenu CreateToolbarListPopup()
        {
            ToolbarListPopupMenu popmenu = base.CreateToolbarListPopup();

            // The own handler is attached after the base builds the menu, so it runs on every
            // opening of the toolbar list popup and can replace the items the base put in.
            popmenu.ParentBarItem.BeforePopup += On_BeforePopup;

            return popmenu;
        }


        /// <summary>
        /// Methode ladet die ParentBarItem.Items-Liste mit selbstdefinierten Popup-Menu. Zum Schluß ist
        /// dann die Liste ParentBarItem.Items mit den CommandBarItems gefüllt.
        /// </summary>
        /// <param name="menuids"></param>
        /// <param name="mfbm"></param>
        /// <returns></returns>
        private ArrayList LoadPopupMenu(string[] menuids, Syncfusion.Windows.Forms.Tools.XPMenus.MainFrameBarManager mfbm)
        {
            ArrayList lst = new ArrayList();

            // Empty or missing ids, or no manager, give an empty list rather than null, so the
            // caller can always AddRange the result.
            if (menuids == null || menuids.Length <= 0 || mfbm == null)
                return lst;

            int i_Count = menuids.Length;

            // The result follows the order of mfbm.Items, not the order of menuids. Each item is
            // added at most once, because the inner loop stops at the first matching id.
            foreach (BarItem item in (ArrayList)mfbm.Items)
            {
                // Items with an empty ID are skipped, so an empty string in menuids never matches
                // anything.
                if (item != null && !(item.ID == string.Empty))
                    for (int i = 0; i < i_Count; i++)
                        if (item.ID == menuids[i])
                        {
                            lst.Add(item);
                            break;
                        }
            }

            return lst;
        }


        /// <summary>
        /// Ereignis, daß durch ParentBarItem.BeforePopup hervorgerufen wird. Es wird 
        /// die Methode LoadPopupMenu gerufen, die die ParentBarItem.Items-Liste pupuliert.
        /// Bei den Popupmenus im Speziellen handelt es 
        /// sich um das Anzeigen von Toolbars und der Statusbar.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void On_BeforePopup(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ParentBarItem pbi = sender as ParentBarItem;
            Syncfusion.Windows.Forms.Tools.XPMenus.BarManager bm = BarManager;

            // With no bar manager or main frame there is nothing to list, so the popup is
            // cancelled instead of showing the base entries.
            if (bm == null)
            {
                e.Cancel = true;
                return;
            }

            Syncfusion.Windows.Forms.Tools.XPMenus.MainFrameBarManager mfbm = bm.MainFrameBarManager;

            if (mfbm == null)
            {
                e.Cancel = true;
                return;
            }

            // The item list is built only on the first popup and then cached. Bar items added to
            // mfbm later are not picked up.
            if (m_PopupMenu == null)
            {
                m_PopupMenu = new ParentBarItem();

                string[] s_IDs = { "MenuAnsichtToolbar", "MenuAnsichtStatusbar" };

                m_PopupMenu.Items.AddRange(LoadPopupMenu(s_IDs, mfbm));
            }


            // Cancels the popup when none of the two ids was found, so an empty menu is never
            // shown.
            if (pbi == null || m_PopupMenu == null || m_PopupMenu.Items.Count <= 0)
            {
                e.Cancel = true;
                return;
            }

            // The base entries are dropped and replaced by the cached items, so each opening shows
            // only the view-toolbar and view-statusbar entries.
            pbi.Items.Clear();

            pbi.Items.AddRange(m_PopupMenu.Items);

            // Alles, was mit dem Anzeigen von Statusbar und Toolbar zu tun
            // hat, ist in der Klasse MainFrame zentralisiert.
            MainFrame frm = mfbm.Form as MainFrame;
            // Called after the items are in place, so the main frame can set their state before
            // the menu appears. It runs only when the owning form is a MainFrame.
            if (frm != null)
            {
                frm.On_View_BeforePopup(sender, e);
            }
        }

        #endregion p u b l i c   M e t h o d s
    }
}
