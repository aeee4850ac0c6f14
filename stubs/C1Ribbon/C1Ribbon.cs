// Sostituto del controllo ribbon C1.Win.C1Ribbon: il C1Ribbon è un TabControl con una pagina
// per scheda; ogni pagina mostra i suoi gruppi affiancati, con la didascalia in basso.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Ribbon
{
    /// <summary>Stile grafico; accettato e ignorato.</summary>
    public enum VisualStyle { Office2007Silver }

    /// <summary>Barra ribbon: una scheda per pagina, gruppi di comandi in colonne.</summary>
    public class C1Ribbon : Control, ISupportInitialize
    {
        internal const int RowHeight = 20, CaptionHeight = 14;
        readonly TabControl tabs = new TabControl();
        readonly ImageList tabImages = new ImageList();
        internal readonly ToolTip Tips = new ToolTip { ShowAlways = true };
        bool initializing, arranging;

        public C1Ribbon()
        {
            BackColor = SystemColors.Control;      // sfondo chiaro anche su form scuri
            ForeColor = SystemColors.ControlText;
            tabImages.ColorDepth = ColorDepth.Depth32Bit;
            tabImages.ImageSize = new Size(16, 16);
            tabs.ImageList = tabImages;
            tabs.Dock = DockStyle.Fill;
            Tabs = new RibbonCollection<RibbonTab>((t, add) =>
            {
                t.ribbon = add ? this : null;
                if (add) tabs.TabPages.Add(t.Page); else tabs.TabPages.Remove(t.Page);
                RefreshTabImages();
                Relayout();
            });
            Controls.Add(tabs);
            tabs.SelectedIndexChanged += (s, e) => Relayout();
        }

        public RibbonCollection<RibbonTab> Tabs { get; }
        public RibbonApplicationMenu ApplicationMenuHolder { get; set; }
        public RibbonConfigToolBar ConfigToolBarHolder { get; set; }
        public RibbonQat QatHolder { get; set; }
        /// <summary>
        /// This stub's enum has only Office2007Silver and the value is never read. The library
        /// offers several styles and uses the chosen one for drawing.
        /// </summary>
        public VisualStyle VisualStyle { get; set; }

        public void BeginInit() { initializing = true; }
        public void EndInit() { initializing = false; Relayout(); }

        internal void RefreshTabImages()
        {
            tabImages.Images.Clear();
            foreach (RibbonTab t in Tabs)
            {
                t.Page.ImageIndex = -1;
                if (t.Image == null) continue;
                tabImages.Images.Add(t.Image);
                t.Page.ImageIndex = tabImages.Images.Count - 1;
            }
        }

        /// <summary>Ricalcola la disposizione di tutte le schede.</summary>
        internal void Relayout()
        {
            if (initializing || arranging) return;
            arranging = true;
            try
            {
                // altezza utile della pagina: il TabControl la fissa solo dopo aver disposto le linguette
                int h = tabs.SelectedTab != null && tabs.SelectedTab.ClientSize.Height > 0 ? tabs.SelectedTab.ClientSize.Height : tabs.DisplayRectangle.Height;
                foreach (RibbonTab t in Tabs) t.Arrange(h, Tips);
            }
            finally { arranging = false; }
        }

        protected override void OnLayout(LayoutEventArgs e) { base.OnLayout(e); Relayout(); }

        protected override void Dispose(bool disposing)
        {
            if (disposing) { Tips.Dispose(); tabImages.Dispose(); }
            base.Dispose(disposing);
        }
    }

    /// <summary>Contenitori di menu applicazione, barra di configurazione e QAT: non mostrati.</summary>
    public abstract class RibbonHolder
    {
        public string Name { get; set; }
        public bool Visible { get; set; } = true;
    }
    /// <summary>
    /// In this stub these holders carry only Name and Visible and accept no items, whereas the
    /// library's application menu, configuration toolbar and QAT hold commands shown on the ribbon.
    /// </summary>
    public class RibbonApplicationMenu : RibbonHolder { }
    public class RibbonConfigToolBar : RibbonHolder { }
    public class RibbonQat : RibbonHolder { }

    /// <summary>Collezione che avvisa il proprietario quando un elemento entra o esce.</summary>
    public class RibbonCollection<T> : Collection<T>
    {
        readonly Action<T, bool> attach;
        internal RibbonCollection(Action<T, bool> attach) { this.attach = attach; }

        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); attach(item, true); }
        protected override void SetItem(int index, T item) { attach(this[index], false); base.SetItem(index, item); attach(item, true); }
        protected override void RemoveItem(int index) { T old = this[index]; base.RemoveItem(index); attach(old, false); }
        protected override void ClearItems()
        {
            var old = new List<T>(this);
            base.ClearItems();
            foreach (T o in old) attach(o, false);
        }
    }

    /// <summary>Base di schede, gruppi e comandi: nome e collegamento al ribbon.</summary>
    public abstract class RibbonElement
    {
        public string Name { get; set; }
        internal RibbonElement Owner;
        internal virtual C1Ribbon Ribbon => Owner?.Ribbon;
        internal void Changed() => Ribbon?.Relayout();
    }

    /// <summary>Scheda: una pagina del TabControl con i gruppi affiancati.</summary>
    public class RibbonTab : RibbonElement
    {
        internal readonly TabPage Page = new TabPage { BackColor = SystemColors.Control, ForeColor = SystemColors.ControlText };
        internal C1Ribbon ribbon;
        Image image;

        public RibbonTab()
        {
            Groups = new RibbonCollection<RibbonGroup>((g, add) =>
            {
                g.Owner = add ? this : null;
                if (add) Page.Controls.Add(g.Panel); else Page.Controls.Remove(g.Panel);
                Changed();
            });
            Page.Resize += (s, e) => Changed();
        }

        internal override C1Ribbon Ribbon => ribbon;
        public RibbonCollection<RibbonGroup> Groups { get; }
        public string Text { get => Page.Text; set => Page.Text = value; }
        public Image Image { get => image; set { image = value; ribbon?.RefreshTabImages(); } }

        internal void Arrange(int height, ToolTip tips)
        {
            int x = 1;
            foreach (RibbonGroup g in Groups)
            {
                int w = g.Arrange(height, tips);
                g.Panel.Bounds = new Rectangle(x, 0, w, height);
                x += w + 2;
            }
        }
    }

    /// <summary>Gruppo: comandi in colonne dall'alto in basso, didascalia sul fondo.</summary>
    public class RibbonGroup : RibbonElement
    {
        internal readonly Panel Panel = new Panel { BorderStyle = BorderStyle.FixedSingle };
        readonly Label caption = new Label
        {
            Dock = DockStyle.Bottom, Height = C1Ribbon.CaptionHeight,
            TextAlign = ContentAlignment.MiddleCenter
        };

        public RibbonGroup()
        {
            Panel.Controls.Add(caption);
            Items = new RibbonCollection<RibbonItem>(RibbonItem.Attacher(this, Panel));
        }

        public RibbonCollection<RibbonItem> Items { get; }
        public string Text { get => caption.Text; set { caption.Text = value; Changed(); } }

        /// <summary>Dispone i comandi e restituisce la larghezza del gruppo.</summary>
        internal int Arrange(int height, ToolTip tips)
        {
            int avail = height - 2 - C1Ribbon.CaptionHeight;   // bordo e didascalia
            int x = 3, used = 0;
            var column = new List<KeyValuePair<RibbonItem, Size>>();
            void Flush()
            {
                if (column.Count == 0) return;
                int slot = avail / column.Count, w = 0;
                for (int i = 0; i < column.Count; i++)
                {
                    Size s = column[i].Value;
                    column[i].Key.Control.Bounds = new Rectangle(x, 1 + i * slot + (slot - s.Height) / 2, s.Width, s.Height);
                    w = Math.Max(w, s.Width);
                }
                x += w + 4; used = 0;
                column.Clear();
            }
            foreach (RibbonItem it in Items)
            {
                if (!(it.Control.Visible = it.Shown)) continue;
                Size s = it.Arrange(avail);
                it.ApplyTip(tips);
                if (it.FillsColumn)
                {
                    Flush();
                    it.Control.Bounds = new Rectangle(x, 1, s.Width, avail);
                    x += s.Width + 2;
                    continue;
                }
                if (column.Count > 0 && used + s.Height > avail) Flush();
                column.Add(new KeyValuePair<RibbonItem, Size>(it, s));
                used += s.Height;
            }
            Flush();
            return Math.Max(x + 1, RibbonItem.TextWidth(caption.Text, caption.Font) + 12);
        }
    }
}
