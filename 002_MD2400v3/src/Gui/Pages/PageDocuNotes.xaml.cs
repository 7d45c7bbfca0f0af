/*
 * Edits the free-text notes of a Parameters blob in a rich text box and stores the whole document
 * as an RTF string. On Loaded the stored RTF is turned back into bytes with Encoding.Default and
 * loaded into the box. Every text change serializes the document again, checks its size, and
 * writes a changed, in-limit string to the blob while setting Dirty. Pasting is blocked, and the
 * import button inserts a UTF-8 text file at the caret, which then passes through the same change
 * check.
 */
using MisaVia;
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Controls.Primitives;
using System.IO;
using System.Windows.Documents;
using MD2400v3.Data.Parameters;
using MD2400v3.Gui.UserControls;
using System.Text;
using System.Windows.Ink;
using Microsoft.Win32;

namespace MD2400v3.Gui.Pages
{
    /// <summary>
    /// Interaction logic for PageDocuNotes.xaml
    /// </summary>
    public partial class PageDocuNotes : UserControlBase
    {
        #region Variables
        private Parameters mParameter;
        #endregion
        #region Propriétés
        #endregion
        #region Etats
        #endregion
        #region Constructeur
        /// <summary>
        /// The parameters arrive through the constructor, so they are set before Loaded reads them.
        /// </summary>
        public PageDocuNotes(Parameters parameter) : base()
        {
            InitializeComponent();

            this.mParameter = parameter;

            Loaded += new RoutedEventHandler(UserControlDocuNotes_Loaded);
        }
        #endregion
        #region Méthodes
        protected override void LanguageChanged(object sender)
        {
            lblNotes.Content = Singleton<PcConfig>.Instance.GetString("notes");
            btnImport.Content = Singleton<PcConfig>.Instance.GetString("import_txt");
            ttImport.Content = Singleton<PcConfig>.Instance.GetString("import_txt_tt");
        }

        #endregion
        #region Réceptions
        private void UserControlDocuNotes_Loaded(object sender, RoutedEventArgs e)
        {
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // A null or empty Notes value leaves the box with its default content.
                if (!string.IsNullOrEmpty(mParameter.Blob.Notes))
                {
                    TextRange textRange = new TextRange(tbNotes.Document.ContentStart, tbNotes.Document.ContentEnd);
                    // Encoding.Default must match the encoding used when saving in
                    // tbNotes_TextChanged, or the RTF bytes would not round-trip.
                    MemoryStream stream = new MemoryStream(Encoding.Default.GetBytes(mParameter.Blob.Notes));

                    textRange.Load(stream, DataFormats.Rtf);
                    stream.Close();
                }
            }
        }
        private void tbNotes_TextChanged(object sender, TextChangedEventArgs e)
        {
            MemoryStream stream = new MemoryStream();
            TextRange textRange = new TextRange(tbNotes.Document.ContentStart, tbNotes.Document.ContentEnd);
            textRange.Save(stream, DataFormats.Rtf);

            //limit size 8000 Blob db
            bool sizeValid = (stream.Length <= 8000);

            // An oversized document stays in the box with the error template, but the blob keeps
            // the last notes that fit.
            tbNotes.Template = FindResource(sizeValid ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;

            SetValidation(tbNotes, sizeValid);

            if (sizeValid && (mParameter.Blob.Notes != Encoding.Default.GetString(stream.ToArray())))
            {
                mParameter.Blob.Notes = Encoding.Default.GetString(stream.ToArray());
                mParameter.Dirty = true;
            }

            stream.Close();
        }

        private void tbNotes_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            // Every paste is cancelled, so content enters only by typing or through
            // btnImport_Click.
            e.CancelCommand();
        }
        private void btnImport_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = string.Format("Text file (*.{0})|*.{0}", "txt");

            if (dialog.ShowDialog() == true)
            {
                try
                {

                    string text = string.Empty;

                    using (StreamReader sr = new StreamReader(dialog.FileName, Encoding.UTF8))
                    {
                        text = sr.ReadToEnd();
                        // Inserting raises tbNotes_TextChanged, so an import that pushes the RTF
                        // past the size limit is shown but not stored.
                        tbNotes.CaretPosition.InsertTextInRun(text);
                    }
                }
                catch (Exception error)
                {
                    // Any exception from opening or reading the file is shown in an error box with
                    // a localized title.
                    MessageBox.Show(error.Message, Singleton<PcConfig>.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }

        }
        #endregion
    }
}
