/*
 * Extends the Crystal Reports viewer with its own toolbar for export, print, page navigation, zoom
 * and text search, in place of the built-in one. The constructor reaches two private internals of
 * the base viewer by reflection: the page view and its tab control. The zoom readers and the zoom
 * handler work through the document control of the selected tab. Toolbar clicks and text fields
 * call the base navigation and zoom methods, and the base PageChanged, Navigate and ViewZoom
 * events then refresh the toolbar, reapply a remembered zoom and handle zooming. A cached page
 * count and a remembered zoom level are the shared state.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Windows.Forms;

namespace GardaLin.Core
{
    /// <summary>
    /// Classe définissant l'aspect du visualiseur de rapport
    /// </summary>
    public class CrViewer : CrystalDecisions.Windows.Forms.CrystalReportViewer
    {
        /// <summary>
        /// Private page view of the base viewer, read by reflection; it supplies the page count,
        /// text search and the zoom redraw.
        /// </summary>
        private CrystalDecisions.Windows.Forms.PageView _pageView;
        /// <summary>
        /// Tab control inside the page view; the document control of its selected tab holds the
        /// zoom level and the page control read by the zoom methods.
        /// </summary>
        private System.Windows.Forms.TabControl _tabControl;
        /// <summary>
        /// Steps used by ZoomIn and ZoomOut; both loops rely on these values staying in ascending
        /// order.
        /// </summary>
        private int[] _zoomScales = { 25, 50, 75, 100, 125, 150, 200, 400 };
        /// <summary>
        /// Level passed to the public Zoom, which PageChanging reapplies while it is above 0; -1
        /// means none is remembered.
        /// </summary>
        private int _requestedZoomFactor = -1;
        /// <summary>
        /// Cached page count, -1 until GetLastPageNumber first reads it; the ReportSource setter
        /// sets it back to -1.
        /// </summary>
        private int _lastPageNumberInternal = -1;


        /// <summary>
        /// Constructeur
        /// </summary>
        public CrViewer()
        {
            // Builds toolStrip1 and its items first, since the properties set below and the Show*
            // setters read and write those items.
            InitializeComponent();

            // Goes to the base property because DisplayToolbar in this class is redeclared to
            // drive toolStrip1; this hides the built-in toolbar that toolStrip1 replaces.
            base.DisplayToolbar = false;
            ShowLogo = false;
            AllowedFormats = ExportFormatFlags.All;

            //Nous voulons avoir accès à deux forms internes à l'objet Crystal Reports Viewer
            //Nous utilisons la reflexion pour accéder chaque form :
            //-Le form CrystalDecisions.Windows.Forms.PageView avec sa variable privée "pageView"
            //-Le form System.Windows.Forms.TabControl avec sa variable privée "tabControl"
            //Remarque : Il n'est pas possible d'accéder et d'utiliser la classe PageView (le constructeur ne peut pas être appelé)

            var fi = typeof(CrystalReportViewer).GetField("pageView", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            // GetField returns null when no field of that name exists, in which case GetValue
            // throws and construction fails.
            _pageView = (CrystalDecisions.Windows.Forms.PageView)fi.GetValue(this);
            fi = typeof(CrystalDecisions.Windows.Forms.PageView).GetField("tabControl", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            _tabControl = (System.Windows.Forms.TabControl)fi.GetValue(_pageView);


            //Evénements associés au visualiseur
            PageChanged += AfterPageChanged;
            // Navigate reaches PageChanging, which reapplies a remembered zoom level; PageChanged
            // reaches AfterPageChanged, which refreshes the page fields and the zoom text.
            base.Navigate += PageChanging;
            // ViewZoom is handled in ZoomChanging, which applies the new level to the selected
            // document control itself.
            ViewZoom += ZoomChanging;
        }

        /// <summary>
        /// Type de formats export autorisés
        /// </summary>
        [System.ComponentModel.DefaultValue(ExportFormatFlags.All)]
        public ExportFormatFlags AllowedFormats { get; set; }


        /// <summary>
        /// Titre associé au rapport (affiché dans les messages d'erreurs)
        /// </summary>
        public string ReportTitle { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="ReportDocument"/> that the <see cref="CrystalReportViewer"/> displays.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public ReportDocument ReportSource
        {
            get
            {
                // The cast expects the base to hold a ReportDocument or null; any other report
                // source type makes this getter throw InvalidCastException.
                return (ReportDocument)base.ReportSource;
            }
            set
            {
                //Le nombre de pages mémorisé est celui de l'ancien rapport : il sera relu
                _lastPageNumberInternal = -1;
                base.ReportSource = value;
            }
        }

        /// <summary>
        /// Afficher/masquer toolbar du visualiseur
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool DisplayToolbar
        {
            // Reads and writes toolStrip1, not the built-in toolbar, which the constructor has
            // already hidden.
            get { return toolStrip1.Visible; }
            set { toolStrip1.Visible = value; }
        }

        /// <summary>
        /// Afficher/masquer bouton export
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool ShowExportButton
        {
            get { return exportButton.Visible; }
            set
            {
                exportButton.Visible = value;
                // Keeps the separator after export and print shown only while at least one of
                // those two buttons is visible.
                UpdatePrintSeparatorVisibility();
            }
        }

        /// <summary>
        /// Afficher/masquer bouton impression
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool ShowPrintButton
        {
            get { return printButton.Visible; }
            set
            {
                printButton.Visible = value;
                UpdatePrintSeparatorVisibility();
            }
        }

        private void UpdatePrintSeparatorVisibility()
        {
            // Example: hiding export while print stays visible leaves the separator shown; hiding
            // both hides it.
            printSeparator.Visible = exportButton.Visible || printButton.Visible;
        }

        /// <summary>
        /// Afficher/masquer boutons de navigation entre pages
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool ShowPageNavigateButtons
        {
            // The visibility of the whole navigation group is read from the first-page button
            // alone.
            get { return firstPageButton.Visible; }
            set
            {
                firstPageButton.Visible = value;
                prevPageButton.Visible = value;
                nextPageButton.Visible = value;
                lastPageButton.Visible = value;
                navigateSeparator.Visible = value;
                // Recomputes the separator that was just set, so it stays visible while the
                // goto-page box is still shown even when the navigation buttons are hidden.
                UpdateNavigateSeparatorVisibility();
            }
        }

        /// <summary>
        /// Afficher/masquer boutons permettant d'accéder à une page
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool ShowGotoPageButton
        {
            get { return numPageTextBox.Visible; }
            set
            {
                numPageTextBox.Visible = value;
                lastPageLabel.Visible = value;
                UpdateNavigateSeparatorVisibility();
            }
        }

        private void UpdateNavigateSeparatorVisibility()
        {
            navigateSeparator.Visible = firstPageButton.Visible || numPageTextBox.Visible;
        }

        /// <summary>
        /// Afficher/masquer boutons de zoom
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool ShowZoomButton
        {
            // The visibility of the whole zoom group is read from the zoom-out button alone.
            get { return zoomOutButton.Visible; }
            set
            {
                zoomOutButton.Visible = value;
                zoomInButton.Visible = value;
                zoomTextBox.Visible = value;
                zoomSplitButton.Visible = value;
                // Unlike the print and navigation groups, the zoom separator follows this setting
                // directly, with no recomputation.
                zoomSeparator.Visible = value;
            }
        }

        /// <summary>
        /// Afficher/masquer bouton permettant de lancer une recherche dans le rapport
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool ShowTextSearchButton
        {
            get { return searchButton.Visible; }
            set { searchButton.Visible = value; }
        }


        /// <summary>
        /// Récupère le nombre de pages du rapport
        /// </summary>
        public int GetLastPageNumber()
        {
            //Attention : cette méthode peut être considérée comme étant peu performante (obligé de charger tout le rapport pour avoir le nombre de pages)
            if (_lastPageNumberInternal == -1)
            {
                //Récupère le nombre de pages du rapport via la méthode GetLastPageNumber de l'objet PageView
                _lastPageNumberInternal = _pageView.GetLastPageNumber();
            }
            // Later calls return the cached count until the ReportSource setter clears it.
            return _lastPageNumberInternal;
        }

        /// <summary>
        /// Récupère l'échelle du zoom actuel (25/50/75/100/125/150/200/400)
        /// </summary>
        public int GetZoomScale()
        {
            // Returns the rounded percentage from the selected tab's page control, or 0 when no
            // tab is selected.
            return GetZoomScaleInternal();
        }

        /// <summary>
        /// Récupère le facteur du zoom actuel (0 = full page, 1 = page width)
        /// </summary>
        public int GetZoomFactor()
        {
            // Returns the raw ZoomLevel of the selected tab's document control, or 0 when no tab
            // is selected.
            return GetZoomFactorInternal();
        }

        /// <summary>
        /// Public entry point for zoom requests; the level is also remembered so that PageChanging
        /// can apply it again on navigation.
        /// </summary>
        public override void Zoom(int ZoomLevel)
        {
            base.Zoom(ZoomLevel);
            //Après base.Zoom, car son événement ViewZoom efface le facteur mémorisé
            _requestedZoomFactor = ZoomLevel;
        }

        /// <summary>
        /// Gestion des raccourcis-clavier
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Keys.Add and Keys.Subtract are the numeric keypad plus and minus keys; returning
            // true stops any further processing of the key.
            if (keyData == (Keys.Control | Keys.Add))
            {
                //Zoom + [CTRL +]
                ZoomIn();
                return true;
            }
            else if (keyData == (Keys.Control | Keys.Subtract))
            {
                //Zoom - [CTRL -]
                ZoomOut();
                return true;
            }
            // Any other key keeps the base viewer's handling.
            return base.ProcessDialogKey(keyData);
        }


        private void exportToolButton_Click(object sender, EventArgs e)
        {
            //Bouton : Export

            try
            {
                string filePath = null;

                using (ExportReportDialog dlg = new ExportReportDialog())
                {
                    // The report title is proposed as the file name, and AllowedFormats limits the
                    // formats the dialog offers.
                    dlg.FileName = ReportTitle;
                    dlg.AllowedFormats = AllowedFormats;
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        // The format chosen in the dialog is mapped to a Crystal export format
                        // before the report is written to the chosen path.
                        filePath = dlg.FileName;

                        //Export vers disque
                        ReportSource.ExportToDisk(ExportFormat.GetCrystalExportFormat(dlg.SelectedFormat), filePath);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while showing the dialog or exporting is reported in a message box
                // titled with ReportTitle, not propagated.
                ShowError(ex.Message);
            }
        }

        private void printToolButton_Click(object sender, EventArgs e)
        {
            //Bouton : Impression

            PrintReport();
        }

        private void firstPageToolButton_Click(object sender, EventArgs e)
        {
            //Bouton : Première page

            ShowFirstPage();
        }

        private void prevPageToolButton_Click(object sender, EventArgs e)
        {
            //Bouton : Page précédente

            ShowPreviousPage();
        }

        private void nextPageToolButton_Click(object sender, EventArgs e)
        {
            //Bouton : Page suivante

            ShowNextPage();
        }

        private void lastPageToolButton_Click(object sender, EventArgs e)
        {
            //Bouton : Dernière page

            ShowLastPage();
        }

        private void numPageTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            //Champ : No de page

            if (e.KeyChar == (char)Keys.Enter)
            {
                // Enter validates and applies the typed page; setting Handled keeps the key from
                // reaching the text box.
                SetPageNumber(((ToolStripTextBox)sender).Text);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Leaving the field applies the typed value too, so a number typed without pressing Enter
        /// is still used or reset.
        /// </summary>
        private void numPageTextBox_Leave(object sender, EventArgs e)
        {
            //Champ : No de page

            SetPageNumber(((ToolStripTextBox)sender).Text);
        }

        /// <summary>
        /// Validates against 1 to the page count, which may load the whole report the first time it
        /// is read.
        /// </summary>
        private void SetPageNumber(string text)
        {
            //On pourrait utiliser simplement la méthode ShowNthPage du visualiseur, mais cette méthode renvoi une exception si on lui fournit un numéro de page invalide
            //(un numéro de page non numérique ou un numéro inférieur à 1 ou supérieur au nombre de pages total provoquent une exception)
            //La méthode ci-dessous permet de faire la même chose, mais sans déclencher d'exception
            if (ToUint(text, 1, GetLastPageNumber(), out var pageNumber))
            {
                ShowNthPage(pageNumber);
            }
            else
            {
                // Trace with 12 pages: "5" shows page 5, while "0", "13" or "abc" shows a warning
                // and then the box is rewritten with the current page.
                UpdateNavigationToolbar();
            }
        }

        private void AfterPageChanged(object sender, EventArgs e)
        {
            //Lorsqu'on change de page, on doit mettre à jour l'affichage des boutons de navigation
            UpdateNavigationToolbar();

            // A new page can display at a different scale, so the zoom text is read again.
            UpdateZoomTextBox();
        }

        /// <summary>
        /// Example: on page 1 of 3, first and previous are disabled and next and last are enabled;
        /// on page 3 of 3 it is the reverse.
        /// </summary>
        private void UpdateNavigationToolbar()
        {
            //Numéro de la page affichée
            int currentPageNumber = GetCurrentPageNumber();

            //Nb pages
            int lastPageNumber = GetLastPageNumber();

            //Numéro de la page affichée
            numPageTextBox.Text = string.Format("{0}", currentPageNumber);

            //Nb pages
            lastPageLabel.Text = string.Format(" / {0}", lastPageNumber);

            //Active ou désactive chaque bouton de la barre de navigation, selon la page affichée
            firstPageButton.Enabled = (currentPageNumber > 1);
            prevPageButton.Enabled = (currentPageNumber > 1);
            nextPageButton.Enabled = (currentPageNumber < lastPageNumber);
            lastPageButton.Enabled = (currentPageNumber < lastPageNumber);
        }


        private void zoomOutButton_Click(object sender, EventArgs e)
        {
            ZoomOut();
        }

        private void zoomInButton_Click(object sender, EventArgs e)
        {
            ZoomIn();
        }

        private void zoomTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            //Champ : Zoom

            if (e.KeyChar == (char)Keys.Enter)
            {
                ChangeZoom(((ToolStripTextBox)sender).Text);
                e.Handled = true;
            }
        }

        private void zoomTextBox_Leave(object sender, EventArgs e)
        {
            //Champ : Zoom

            ChangeZoom(((ToolStripTextBox)sender).Text);
        }

        private void zoomItemMenuItem_Click(object sender, EventArgs e)
        {
            //Menu : Zoom valeur sélectionnée

            var menuItem = (ToolStripMenuItem)sender;
            // Each menu item's Tag holds its zoom value as a string, so every Tag must stay a
            // parseable integer or int.Parse throws.
            int zoomLevel = int.Parse(menuItem.Tag.ToString());
            // Calls base.Zoom, not the override, so a menu choice is not remembered for
            // reapplication on navigation.
            base.Zoom(zoomLevel);
        }


        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            //On doit rafraichir l'affichage du ZoomTextBox lorsque la taille de la fenêtre change (la toolbar peut passer sur deux lignes selon largeur de la fenêtre, celà change la taille et la position du visualiseur)
            UpdateZoomTextBox();
        }


        private void PageChanging(object source, CrystalDecisions.Windows.Forms.NavigateEventArgs e)
        {
            //Lorsqu'on navigue vers une autre page, on applique le facteur de zoom actuellement sélectionné

            if (_requestedZoomFactor > 0)
            {
                // Per the note in Zoom, this base.Zoom raises ViewZoom and ZoomChanging resets the
                // level to -1, so a remembered level is reapplied on the first navigation after
                // Zoom only.
                base.Zoom(_requestedZoomFactor);
            }
        }

        /// <summary>
        /// Sets e.NewZoomFactor on the selected tab's document control directly; unlike the guarded
        /// zoom readers, this expects a tab to be selected.
        /// </summary>
        private void ZoomChanging(object source, ZoomEventArgs e)
        {
            //Lors du changement de facteur de zoom, on force un refresh du viewer

            _requestedZoomFactor = -1;
            ((DocumentControl)_tabControl.GetControl(_tabControl.SelectedIndex)).ZoomLevel = e.NewZoomFactor;
            // Asks the page view to redraw at the level just set on the document control.
            _pageView.ZoomingFactorChanged();
            // Marks the event handled, since the zoom has already been applied here.
            e.Handled = true;
            // Refreshes the shown percentage, for example "150%".
            UpdateZoomTextBox();
        }

        private void ZoomOut()
        {
            //Zoom - : Recherche l'échelle de zoom inférieur la plus proche et applique le zoom
            int currentZoomScale = GetZoomScaleInternal();
            // Scans from the largest step down for the first one below the current scale: at 100
            // it picks 75, at 110 it picks 100, and at 25 or less nothing changes.
            for (int i = _zoomScales.Length - 1; i >= 0; i--)
            {
                if (_zoomScales[i] < currentZoomScale)
                {
                    base.Zoom(_zoomScales[i]);
                    break;
                }
            }
        }

        private void ZoomIn()
        {
            //Zoom + : Recherche l'échelle de zoom supérieure la plus proche et applique le zoom
            int currentZoomScale = GetZoomScaleInternal();
            // Scans upward for the first step above the current scale: at 100 it picks 125, at 90
            // it picks 100, with no selected tab (scale 0) it picks 25, and at 400 or more nothing
            // changes.
            for (int i = 0; i < _zoomScales.Length; i++)
            {
                if (_zoomScales[i] > currentZoomScale)
                {
                    base.Zoom(_zoomScales[i]);
                    break;
                }
            }
        }

        /// <summary>
        /// Example: "150%" loses its percent sign and zooms to 150; "500" or "abc" shows a warning,
        /// and the box is then reset to the current scale.
        /// </summary>
        private void ChangeZoom(string text)
        {
            //Applique le zoom actuellement sélectionné
            if (ToUint(text, 25, 400, out var zoomLevel))
            {
                base.Zoom(zoomLevel);
            }
            else
            {
                UpdateZoomTextBox();
            }
        }

        private void UpdateZoomTextBox()
        {
            // With no selected tab the scale is 0, and the box keeps its previous text.
            if (GetZoomScaleInternal() > 0)
                zoomTextBox.Text = string.Format("{0}%", GetZoomScaleInternal());
        }

        private int GetZoomFactorInternal()
        {
            // The bounds check keeps GetControl from being called without a valid selected tab.
            if (_tabControl != null && _tabControl.SelectedIndex >= 0 && _tabControl.SelectedIndex < _tabControl.TabCount)
            {
                //Accès à l'objet TabPage du contrôle
                return ((DocumentControl)_tabControl.GetControl(_tabControl.SelectedIndex)).ZoomLevel;
            }
            return 0;
        }

        /// <summary>
        /// Rounding example: a ZoomingScale of 0.99 gives 99 and 1.004 gives 100; Math.Round rounds
        /// exact halves to even here, so 0.125 gives 12.
        /// </summary>
        private int GetZoomScaleInternal()
        {
            if (_tabControl != null && _tabControl.SelectedIndex >= 0 && _tabControl.SelectedIndex < _tabControl.TabCount)
            {
                //Accès à l'objet PageControl du contrôle
                //Accès à l'objet TabPage du contrôle
                var pageControl = ((DocumentControl)_tabControl.GetControl(_tabControl.SelectedIndex)).GetPageControl();

                //ZoomingScale peut retourner par exemple 0.99 ou 1.01, mais on souhaite retourner un integer
                return (int)Math.Round(pageControl.ZoomingScale * 100f, 0);
            }
            return 0;
        }


        private void searchToolButton_Click(object sender, EventArgs e)
        {
            //Bouton : Recherche

            _pageView.SearchText();
        }


        /// <summary>
        /// Convertie une chaîne alpha-numérique en Integer et vérifie s'il est dans la plage des valeurs autorisées
        /// </summary>
        private bool ToUint(string text, int minValue, int maxValue, out int value)
        {
            // Every percent sign is removed so that zoom text such as "150%" parses; page-number
            // text goes through the same step.
            text = text.Replace("%", string.Empty);

            // On failure value is 0, and the warning quotes the text with its percent signs
            // already removed.
            if (!int.TryParse(text, out value))
            {
                ShowExclamation(string.Format("'{0}' n'est pas une valeur numérique", text));
                return false;
            }
            else if (value < minValue || value > maxValue)
            {
                // Both bounds are inclusive: with 1 and 12, both 1 and 12 are accepted.
                ShowExclamation(string.Format("La valeur doit être comprise entre {0} et {1}", minValue, maxValue));
                return false;
            }
            return true;
        }

        private void ShowExclamation(string message)
        {
            // Rejected input uses the exclamation icon, while ShowError uses the Hand icon; both
            // boxes are titled with ReportTitle.
            MessageBox.Show(message, ReportTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        private void ShowError(string message)
        {
            MessageBox.Show(message, ReportTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }


        #region Code généré par le Concepteur de composants

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton exportButton;
        private System.Windows.Forms.ToolStripButton printButton;
        private System.Windows.Forms.ToolStripSeparator printSeparator;
        private System.Windows.Forms.ToolStripButton firstPageButton;
        private System.Windows.Forms.ToolStripButton prevPageButton;
        private System.Windows.Forms.ToolStripButton nextPageButton;
        private System.Windows.Forms.ToolStripButton lastPageButton;
        private System.Windows.Forms.ToolStripTextBox numPageTextBox;
        private System.Windows.Forms.ToolStripLabel lastPageLabel;
        private System.Windows.Forms.ToolStripSeparator navigateSeparator;
        private System.Windows.Forms.ToolStripButton zoomOutButton;
        private System.Windows.Forms.ToolStripButton zoomInButton;
        private System.Windows.Forms.ToolStripTextBox zoomTextBox;
        private System.Windows.Forms.ToolStripSplitButton zoomSplitButton;
        private System.Windows.Forms.ToolStripMenuItem zoom25MenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoom50MenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoom75MenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoom100MenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoom125MenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoom150MenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoom200MenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoom400MenuItem;
        private System.Windows.Forms.ToolStripSeparator zoomSeparator2;
        private System.Windows.Forms.ToolStripMenuItem zoomFullPageMenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoomPageWidthMenuItem;
        private System.Windows.Forms.ToolStripSeparator zoomSeparator;
        private System.Windows.Forms.ToolStripButton searchButton;


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // toolStrip1 is in Controls, so base.Dispose releases it along with the other child
            // controls.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds toolStrip1. The AddRange order sets the order of the items on the bar, and each
        /// zoom menu item's Tag string is what zoomItemMenuItem_Click parses into the value passed
        /// to base.Zoom.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CrViewer));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.exportButton = new System.Windows.Forms.ToolStripButton();
            this.printButton = new System.Windows.Forms.ToolStripButton();
            this.printSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.firstPageButton = new System.Windows.Forms.ToolStripButton();
            this.prevPageButton = new System.Windows.Forms.ToolStripButton();
            this.nextPageButton = new System.Windows.Forms.ToolStripButton();
            this.lastPageButton = new System.Windows.Forms.ToolStripButton();
            this.numPageTextBox = new System.Windows.Forms.ToolStripTextBox();
            this.lastPageLabel = new System.Windows.Forms.ToolStripLabel();
            this.navigateSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.zoomOutButton = new System.Windows.Forms.ToolStripButton();
            this.zoomInButton = new System.Windows.Forms.ToolStripButton();
            this.zoomTextBox = new System.Windows.Forms.ToolStripTextBox();
            this.zoomSplitButton = new System.Windows.Forms.ToolStripSplitButton();
            this.zoom25MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoom50MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoom75MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoom100MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoom125MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoom150MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoom200MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoom400MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.zoomFullPageMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomPageWidthMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.searchButton = new System.Windows.Forms.ToolStripButton();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exportButton,
            this.printButton,
            this.printSeparator,
            this.firstPageButton,
            this.prevPageButton,
            this.nextPageButton,
            this.lastPageButton,
            this.numPageTextBox,
            this.lastPageLabel,
            this.navigateSeparator,
            this.zoomOutButton,
            this.zoomInButton,
            this.zoomTextBox,
            this.zoomSplitButton,
            this.zoomSeparator,
            this.searchButton});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // exportButton
            // 
            this.exportButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.exportButton.Image = global::GardaLin.Core.Properties.Resources.Export16;
            resources.ApplyResources(this.exportButton, "exportButton");
            this.exportButton.Name = "exportButton";
            this.exportButton.Click += new System.EventHandler(this.exportToolButton_Click);
            // 
            // printButton
            // 
            this.printButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.printButton.Image = global::GardaLin.Core.Properties.Resources.Printer16;
            resources.ApplyResources(this.printButton, "printButton");
            this.printButton.Name = "printButton";
            this.printButton.Click += new System.EventHandler(this.printToolButton_Click);
            // 
            // printSeparator
            // 
            this.printSeparator.Name = "printSeparator";
            resources.ApplyResources(this.printSeparator, "printSeparator");
            // 
            // firstPageButton
            // 
            this.firstPageButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.firstPageButton.Image = global::GardaLin.Core.Properties.Resources.ArrowRoundBlueLeftStop16;
            resources.ApplyResources(this.firstPageButton, "firstPageButton");
            this.firstPageButton.Name = "firstPageButton";
            this.firstPageButton.Click += new System.EventHandler(this.firstPageToolButton_Click);
            // 
            // prevPageButton
            // 
            this.prevPageButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.prevPageButton.Image = global::GardaLin.Core.Properties.Resources.ArrowRoundBlueLeft16;
            resources.ApplyResources(this.prevPageButton, "prevPageButton");
            this.prevPageButton.Name = "prevPageButton";
            this.prevPageButton.Click += new System.EventHandler(this.prevPageToolButton_Click);
            // 
            // nextPageButton
            // 
            this.nextPageButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.nextPageButton.Image = global::GardaLin.Core.Properties.Resources.ArrowRoundBlueRight16;
            resources.ApplyResources(this.nextPageButton, "nextPageButton");
            this.nextPageButton.Name = "nextPageButton";
            this.nextPageButton.Click += new System.EventHandler(this.nextPageToolButton_Click);
            // 
            // lastPageButton
            // 
            this.lastPageButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.lastPageButton.Image = global::GardaLin.Core.Properties.Resources.ArrowRoundBlueRightStop16;
            resources.ApplyResources(this.lastPageButton, "lastPageButton");
            this.lastPageButton.Name = "lastPageButton";
            this.lastPageButton.Click += new System.EventHandler(this.lastPageToolButton_Click);
            // 
            // numPageTextBox
            // 
            this.numPageTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numPageTextBox.Name = "numPageTextBox";
            resources.ApplyResources(this.numPageTextBox, "numPageTextBox");
            this.numPageTextBox.Leave += new System.EventHandler(this.numPageTextBox_Leave);
            this.numPageTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.numPageTextBox_KeyPress);
            // 
            // lastPageLabel
            // 
            this.lastPageLabel.Name = "lastPageLabel";
            resources.ApplyResources(this.lastPageLabel, "lastPageLabel");
            // 
            // navigateSeparator
            // 
            this.navigateSeparator.Name = "navigateSeparator";
            resources.ApplyResources(this.navigateSeparator, "navigateSeparator");
            // 
            // zoomOutButton
            // 
            this.zoomOutButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.zoomOutButton.Image = global::GardaLin.Core.Properties.Resources.ZoomOut16;
            resources.ApplyResources(this.zoomOutButton, "zoomOutButton");
            this.zoomOutButton.Name = "zoomOutButton";
            this.zoomOutButton.Click += new System.EventHandler(this.zoomOutButton_Click);
            // 
            // zoomInButton
            // 
            this.zoomInButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.zoomInButton.Image = global::GardaLin.Core.Properties.Resources.ZoomIn16;
            resources.ApplyResources(this.zoomInButton, "zoomInButton");
            this.zoomInButton.Name = "zoomInButton";
            this.zoomInButton.Click += new System.EventHandler(this.zoomInButton_Click);
            // 
            // zoomTextBox
            // 
            this.zoomTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.zoomTextBox.Name = "zoomTextBox";
            resources.ApplyResources(this.zoomTextBox, "zoomTextBox");
            this.zoomTextBox.Leave += new System.EventHandler(this.zoomTextBox_Leave);
            this.zoomTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.zoomTextBox_KeyPress);
            // 
            // zoomSplitButton
            // 
            this.zoomSplitButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.zoomSplitButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.zoom25MenuItem,
            this.zoom50MenuItem,
            this.zoom75MenuItem,
            this.zoom100MenuItem,
            this.zoom125MenuItem,
            this.zoom150MenuItem,
            this.zoom200MenuItem,
            this.zoom400MenuItem,
            this.zoomSeparator2,
            this.zoomFullPageMenuItem,
            this.zoomPageWidthMenuItem});
            this.zoomSplitButton.Image = global::GardaLin.Core.Properties.Resources.Zoom16;
            resources.ApplyResources(this.zoomSplitButton, "zoomSplitButton");
            this.zoomSplitButton.Name = "zoomSplitButton";
            // 
            // zoom25MenuItem
            // 
            this.zoom25MenuItem.Name = "zoom25MenuItem";
            resources.ApplyResources(this.zoom25MenuItem, "zoom25MenuItem");
            this.zoom25MenuItem.Tag = "25";
            this.zoom25MenuItem.Click += new System.EventHandler(this.zoomItemMenuItem_Click);
            // 
            // zoom50MenuItem
            // 
            this.zoom50MenuItem.Name = "zoom50MenuItem";
            resources.ApplyResources(this.zoom50MenuItem, "zoom50MenuItem");
            this.zoom50MenuItem.Tag = "50";
            this.zoom50MenuItem.Click += new System.EventHandler(this.zoomItemMenuItem_Click);
            // 
            // zoom75MenuItem
            // 
            this.zoom75MenuItem.Name = "zoom75MenuItem";
            resources.ApplyResources(this.zoom75MenuItem, "zoom75MenuItem");
            this.zoom75MenuItem.Tag = "75";
            this.zoom75MenuItem.Click += new System.EventHandler(this.zoomItemMenuItem_Click);
            // 
            // zoom100MenuItem
            // 
            this.zoom100MenuItem.Name = "zoom100MenuItem";
            resources.ApplyResources(this.zoom100MenuItem, "zoom100MenuItem");
            this.zoom100MenuItem.Tag = "100";
            this.zoom100MenuItem.Click += new System.EventHandler(this.zoomItemMenuItem_Click);
            // 
            // zoom125MenuItem
            // 
            this.zoom125MenuItem.Name = "zoom125MenuItem";
            resources.ApplyResources(this.zoom125MenuItem, "zoom125MenuItem");
            this.zoom125MenuItem.Tag = "125";
            this.zoom125MenuItem.Click += new System.EventHandler(this.zoomItemMenuItem_Click);
            // 
            // zoom150MenuItem
            // 
            this.zoom150MenuItem.Name = "zoom150MenuItem";
            resources.ApplyResources(this.zoom150MenuItem, "zoom150MenuItem");
            this.zoom150MenuItem.Tag = "150";
            this.zoom150MenuItem.Click += new System.EventHandler(this.zoomItemMenuItem_Click);
            // 
            // zoom200MenuItem
            // 
            this.zoom200MenuItem.Name = "zoom200MenuItem";
            resources.ApplyResources(this.zoom200MenuItem, "zoom200MenuItem");
            this.zoom200MenuItem.Tag = "200";
            this.zoom200MenuItem.Click += new System.EventHandler(this.zoomItemMenuItem_Click);
            // 
            // zoom400MenuItem
            // 
            this.zoom400MenuItem.Name = "zoom400MenuItem";
            resources.ApplyResources(this.zoom400MenuItem, "zoom400MenuItem");
            this.zoom400MenuItem.Tag = "400";
            this.zoom400MenuItem.Click += new System.EventHandler(this.zoomItemMenuItem_Click);
            // 
            // zoomSeparator2
            // 
            this.zoomSeparator2.Name = "zoomSeparator2";
            resources.ApplyResources(this.zoomSeparator2, "zoomSeparator2");
            // 
            // zoomFullPageMenuItem
            // 
            this.zoomFullPageMenuItem.Name = "zoomFullPageMenuItem";
            resources.ApplyResources(this.zoomFullPageMenuItem, "zoomFullPageMenuItem");
            this.zoomFullPageMenuItem.Tag = "2";
            this.zoomFullPageMenuItem.Click += new System.EventHandler(this.zoomItemMenuItem_Click);
            // 
            // zoomPageWidthMenuItem
            // 
            this.zoomPageWidthMenuItem.Name = "zoomPageWidthMenuItem";
            resources.ApplyResources(this.zoomPageWidthMenuItem, "zoomPageWidthMenuItem");
            this.zoomPageWidthMenuItem.Tag = "1";
            this.zoomPageWidthMenuItem.Click += new System.EventHandler(this.zoomItemMenuItem_Click);
            // 
            // zoomSeparator
            // 
            this.zoomSeparator.Name = "zoomSeparator";
            resources.ApplyResources(this.zoomSeparator, "zoomSeparator");
            // 
            // searchButton
            // 
            this.searchButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.searchButton.Image = global::GardaLin.Core.Properties.Resources.Find16;
            resources.ApplyResources(this.searchButton, "searchButton");
            this.searchButton.Name = "searchButton";
            this.searchButton.Click += new System.EventHandler(this.searchToolButton_Click);
            // 
            // CrViewer
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStrip1);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.Name = "CrViewer";
            this.Controls.SetChildIndex(this.toolStrip1, 0);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Code généré par le Concepteur de composants
    }
}
