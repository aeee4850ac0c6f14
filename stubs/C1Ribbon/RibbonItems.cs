// Sostituto dei comandi del ribbon C1.Win.C1Ribbon (pulsanti, caselle di testo, caselle di
// controllo, combo e barre): ognuno è un vero controllo Windows Forms dentro il gruppo.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Ribbon
{
    /// <summary>Base dei comandi: il controllo mostrato, la descrizione comando, l'abilitazione.</summary>
    public abstract class RibbonItem : RibbonElement
    {
        string toolTip;
        /// <summary>
        /// Each item here is backed by a real Windows Forms control, which the ribbon places and
        /// sizes through Arrange. In C1Ribbon, items are elements the ribbon draws itself, not
        /// separate child controls.
        /// </summary>
        internal abstract Control Control { get; }
        public string ToolTip { get => toolTip; set { toolTip = value; Changed(); } }
        public bool Enabled { get => Control.Enabled; set => Control.Enabled = value; }

        /// <summary>Vero se il comando occupa da solo l'intera altezza di una colonna.</summary>
        internal virtual bool FillsColumn => false;
        /// <summary>Falso per i comandi che non hanno nulla da mostrare.</summary>
        internal virtual bool Shown => true;
        /// <summary>Dispone le parti interne e restituisce la dimensione voluta.</summary>
        internal abstract Size Arrange(int avail);
        internal virtual void ApplyTip(ToolTip tips)
        {
            foreach (Control c in Parts()) tips.SetToolTip(c, toolTip ?? "");
        }
        internal virtual Control[] Parts() => new[] { Control };

        internal static Action<RibbonItem, bool> Attacher(RibbonElement owner, Control host) => (it, add) =>
        {
            it.Owner = add ? owner : null;
            if (add) host.Controls.Add(it.Control); else host.Controls.Remove(it.Control);
            owner.Changed();
        };

        internal static int TextWidth(string text, Font font) =>
            string.IsNullOrEmpty(text) ? 0 : TextRenderer.MeasureText(text, font).Width;

        /// <summary>Riduce l'immagine al lato indicato se è più grande.</summary>
        internal static Image Fit(Image img, int side) =>
            img == null || (img.Width <= side && img.Height <= side) ? img : new Bitmap(img, side, side);
    }

    /// <summary>Pulsante: piccolo (immagine a sinistra) o grande (immagine sopra il testo).</summary>
    public class RibbonButton : RibbonItem
    {
        readonly Button button = new Button { UseVisualStyleBackColor = true };
        string text = "";
        Image small, large, smallFit, largeFit;

        public RibbonButton() { button.Click += (s, e) => Click?.Invoke(this, e); }

        public event EventHandler Click;
        internal override Control Control => button;
        public string Text { get => text; set { text = value ?? ""; Changed(); } }
        public Image SmallImage { get => small; set { small = value; smallFit = Fit(value, 16); Changed(); } }
        public Image LargeImage { get => large; set { large = value; largeFit = Fit(value, 32); Changed(); } }

        internal override bool FillsColumn => large != null && Owner is RibbonGroup;
        internal override bool Shown => text.Length > 0 || small != null || large != null;

        internal override Size Arrange(int avail)
        {
            Font f = button.Font;
            if (FillsColumn)
            {
                // testo su al massimo due righe, spezzato dove la riga più lunga è più corta
                string best = text; int bestW = TextWidth(text, f);
                for (int i = text.IndexOf(' '); i > 0; i = text.IndexOf(' ', i + 1))
                {
                    string a = text.Substring(0, i), b = text.Substring(i + 1);
                    int w = Math.Max(TextWidth(a, f), TextWidth(b, f));
                    if (w < bestW) { bestW = w; best = a + "\n" + b; }
                }
                button.Text = best;
                button.Image = largeFit;
                button.TextImageRelation = TextImageRelation.ImageAboveText;
                return new Size(Math.Max(bestW, 36) + 12, avail);
            }
            button.Text = text;
            button.Image = smallFit;
            button.TextImageRelation = TextImageRelation.ImageBeforeText;
            int width = TextWidth(text, f) + (smallFit != null ? 20 : 0) + 12;
            return new Size(Math.Max(width, 24), C1Ribbon.RowHeight);
        }
    }

    /// <summary>Casella di controllo; CheckedChanged scatta anche quando il codice cambia Checked.</summary>
    public class RibbonCheckBox : RibbonItem
    {
        readonly CheckBox box = new CheckBox { TextImageRelation = TextImageRelation.ImageBeforeText };
        Image small;

        public RibbonCheckBox() { box.CheckedChanged += (s, e) => CheckedChanged?.Invoke(this, e); }

        public event EventHandler CheckedChanged;
        internal override Control Control => box;
        public string Text { get => box.Text; set { box.Text = value; Changed(); } }
        public bool Checked { get => box.Checked; set => box.Checked = value; }
        public Image SmallImage { get => small; set { small = value; box.Image = Fit(value, 16); Changed(); } }

        internal override Size Arrange(int avail) =>
            new Size(TextWidth(box.Text, box.Font) + (box.Image != null ? 20 : 0) + 24, C1Ribbon.RowHeight);
    }

    /// <summary>Casella di testo con etichetta facoltativa a sinistra.</summary>
    public class RibbonTextBox : RibbonItem
    {
        readonly Panel panel = new Panel();
        readonly Label label = new Label { TextAlign = ContentAlignment.MiddleLeft };
        readonly TextBox box = new TextBox();
        int textAreaWidth = 120, gap = 4;

        public RibbonTextBox()
        {
            panel.Controls.Add(label);
            panel.Controls.Add(box);
            box.LostFocus += (s, e) => LostFocus?.Invoke(this, e);
        }

        public event EventHandler LostFocus;
        internal override Control Control => panel;
        public string Text { get => box.Text; set => box.Text = value; }
        public string Label { get => label.Text; set { label.Text = value; Changed(); } }
        public int TextAreaWidth { get => textAreaWidth; set { textAreaWidth = value; Changed(); } }
        public int GapBeforeTextArea { get => gap; set { gap = value; Changed(); } }
        internal override Control[] Parts() => new Control[] { label, box };

        internal override Size Arrange(int avail)
        {
            int lw = label.Text.Length == 0 ? 0 : TextWidth(label.Text, label.Font) + gap;
            int h = C1Ribbon.RowHeight;
            label.Bounds = new Rectangle(0, 0, lw, h);
            label.Visible = lw > 0;
            box.Bounds = new Rectangle(lw, Math.Max(0, (h - box.Height) / 2), textAreaWidth, box.Height);
            return new Size(lw + textAreaWidth, h);
        }
    }

    /// <summary>Voce di una RibbonComboBox.</summary>
    public class RibbonComboItem
    {
        internal RibbonComboItem(string text) { Text = text; }
        public string Text { get; }
        public override string ToString() => Text;
    }

    /// <summary>Voci di una RibbonComboBox.</summary>
    public class RibbonComboItemCollection
    {
        readonly RibbonComboBox owner;
        internal RibbonComboItemCollection(RibbonComboBox owner) { this.owner = owner; }

        public int Count => owner.combo.Items.Count;
        public RibbonComboItem this[int index] => (RibbonComboItem)owner.combo.Items[index];

        public RibbonComboItem Add(string text)
        {
            var it = new RibbonComboItem(text);
            owner.combo.Items.Add(it);
            return it;
        }

        public int IndexOf(string text)
        {
            for (int i = 0; i < Count; i++) if (this[i].Text == text) return i;
            return -1;
        }

        /// <summary>Svuota l'elenco senza segnalare un cambio di selezione.</summary>
        public void Clear()
        {
            owner.muted = true;
            try { owner.combo.Items.Clear(); owner.combo.SelectedIndex = -1; }
            finally { owner.muted = false; }
        }
    }

    /// <summary>Elenco a discesa (solo scelta) con etichetta a sinistra.</summary>
    public class RibbonComboBox : RibbonItem
    {
        readonly Panel panel = new Panel();
        readonly Label label = new Label { TextAlign = ContentAlignment.MiddleLeft };
        internal readonly ComboBox combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 100 };
        internal bool muted;

        public RibbonComboBox()
        {
            panel.Controls.Add(label);
            panel.Controls.Add(combo);
            Items = new RibbonComboItemCollection(this);
            combo.SelectedIndexChanged += (s, e) => { if (!muted) SelectedIndexChanged?.Invoke(this, e); };
        }

        public event EventHandler SelectedIndexChanged;
        internal override Control Control => panel;
        public RibbonComboItemCollection Items { get; }
        public string Label { get => label.Text; set { label.Text = value; Changed(); } }
        public int SelectedIndex { get => combo.SelectedIndex; set => combo.SelectedIndex = value; }
        public RibbonComboItem SelectedItem => combo.SelectedItem as RibbonComboItem;
        internal override Control[] Parts() => new Control[] { label, combo };

        /// <summary>Testo della voce scelta; assegnarlo seleziona la voce con quel testo.</summary>
        public string Text
        {
            get => SelectedItem?.Text ?? "";
            set { int i = Items.IndexOf(value); if (i >= 0) SelectedIndex = i; }
        }

        internal override Size Arrange(int avail)
        {
            int lw = label.Text.Length == 0 ? 0 : TextWidth(label.Text, label.Font) + 4;
            int h = C1Ribbon.RowHeight;
            label.Bounds = new Rectangle(0, 0, lw, h);
            combo.Location = new Point(lw, Math.Max(0, (h - combo.Height) / 2));
            return new Size(lw + combo.Width, Math.Max(h, combo.Height));
        }
    }

    /// <summary>Barra: i suoi comandi affiancati su una riga.</summary>
    public class RibbonToolBar : RibbonItem
    {
        readonly Panel panel = new Panel();

        public RibbonToolBar() { Items = new RibbonCollection<RibbonItem>(Attacher(this, panel)); }

        public RibbonCollection<RibbonItem> Items { get; }
        internal override Control Control => panel;

        internal override Size Arrange(int avail)
        {
            int x = 0;
            foreach (RibbonItem it in Items)
            {
                if (!(it.Control.Visible = it.Shown)) continue;
                Size s = it.Arrange(avail);
                it.Control.Bounds = new Rectangle(x, 0, s.Width, s.Height);
                x += s.Width + 2;
            }
            return new Size(Math.Max(0, x - 2), C1Ribbon.RowHeight);
        }

        internal override bool Shown
        {
            get { foreach (RibbonItem it in Items) if (it.Shown) return true; return false; }
        }

        internal override void ApplyTip(ToolTip tips)
        {
            foreach (RibbonItem it in Items) it.ApplyTip(tips);
        }
    }
}
