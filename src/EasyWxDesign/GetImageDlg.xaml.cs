/*
 * Splits a PDF into single-page files and renders each page to a PNG on a background task while a
 * progress bar follows along. SetInputPath and SetFileName must be called before the window loads.
 * Window_Loaded then runs Export, which makes a hidden Tmp_ folder under the application base,
 * stores it as the working directory and passes per-page path templates to ExportConversion. When
 * the task ends the dialog result becomes true, and Window_Closing refuses every close until then.
 */
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using System;
using System.Drawing;
using System.Windows;
using System.Drawing.Imaging;
using System.IO;
using System.Threading.Tasks;

namespace EasyWxDesign
{
    /// <summary>
    /// GetImageDlg.xaml の相互作用ロジック
    /// </summary>
    /// <remarks>
    /// 主に出力プログレスバー画面
    /// </remarks>
    public partial class GetImageDlg : Window
    {
        private string inputPath;
        /// <summary>
        /// Its last four characters are cut off to name the per-file output folders.
        /// </summary>
        private string fileName;
        /// <summary>
        /// Null until Export sets it; FilePath returns it.
        /// </summary>
        private string workingDirectory;

        public GetImageDlg()
        {
            InitializeComponent();
        }

        public string GetInputPath()
        {
            return inputPath;
        }

        public void SetInputPath(string value)
        {
            inputPath = value;
        }

        public string GetFileName()
        {
            return fileName;
        }

        public void SetFileName(string value)
        {
            fileName = value;
        }

        public string GetWorkingDirectory()
        {
            return workingDirectory;
        }

        public void SetWorkingDirectory(string value)
        {
            workingDirectory = value;
        }

        public string ImageFileName { get => GetInputPath(); set => SetInputPath(value); }

        public string ImageSafeFileName { get => GetFileName(); set => SetFileName(value); }

        public string FilePath => GetWorkingDirectory();

        /// <summary>
        /// 処理開始
        /// </summary>
        /// <remarks>
        /// </remarks>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Export runs on a thread-pool thread so the UI thread stays free to draw progress
            // updates.
            try
            {
                // 裏で実行
                Task task = Task.Factory.StartNew(() =>
                {
                    Export();
                });
                // 終了時の処理
                task.ContinueWith(t =>
                {
                    // UIの処理はInvokeでやる
                    this.Dispatcher.Invoke((Action)delegate
                    {
                        // Setting DialogResult closes the dialog and lets Window_Closing allow the
                        // close. It goes through the Dispatcher because the continuation runs off
                        // the UI thread, and it is set even when the task faulted, before any
                        // errors are shown.
                        this.DialogResult = true;
                    });

                    if (t.Exception != null)
                    {
                        foreach (var ex in t.Exception.InnerExceptions)
                        {
                            MessageBox.Show(ex.ToString());
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private void Export()
        {
            try
            {
                try
                {
                    // Export
                    SetWorkingDirectory(AppDomain.CurrentDomain.SetupInformation.ApplicationBase);
                    // The first call records the application base only so it can be passed in; the
                    // second replaces it with the new hidden folder.
                    SetWorkingDirectory(DirectoryCreateForExport(GetWorkingDirectory()));
                    // Page{0} stays as a placeholder for ExportConversion. For example, FileName
                    // "plan.pdf" loses ".pdf", giving <working>\PDF\plan\Page{0}.pdf. A name
                    // shorter than four characters makes Substring throw, and the outer catch
                    // shows the error.
                    string pdfDirectoryFullPath = GetWorkingDirectory() + @"\PDF\" + GetFileName().Substring(0, GetFileName().Length - 4) + @"\Page{0}.pdf";
                    string pngDirectoryFullPath = GetWorkingDirectory() + @"\PNG\" + GetFileName().Substring(0, GetFileName().Length - 4) + @"\Page{0}.png";
                    // GetDirectoryName strips the Page{0} file part, so these calls create the
                    // per-file PDF and PNG folders.
                    Directory.CreateDirectory(Path.GetDirectoryName(pdfDirectoryFullPath));
                    Directory.CreateDirectory(Path.GetDirectoryName(pngDirectoryFullPath));

                    ExportConversion(pdfDirectoryFullPath, pngDirectoryFullPath);
                }
                catch (AggregateException ex)
                {
                    // Only the first inner exception is rethrown, and the outer catch shows it.
                    foreach (var item in ex.InnerExceptions)
                    {
                        throw item;
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.ToString());
            }
        }

        // PDF 変換
        /// <summary>
        /// PDF画像変換
        /// </summary>
        /// <param name="pdfPath">PDFパス</param>
        /// <param name="imageDirectoryFullPath">イメージパス</param>
        private void ExportConversion(string pdfPath, string imageDirectoryFullPath)
        {
            // PDF 画像変換
            // Import mode is what allows pages to be added to another PdfSharp document.
            using (PdfSharp.Pdf.PdfDocument inputDocument = PdfReader.Open(GetInputPath(), PdfDocumentOpenMode.Import))
            {
                // An empty document produces no files and leaves the progress bar untouched.
                if (inputDocument.PageCount == 0)
                {
                    return;
                }

                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    //プログレスバーのプロパティを変更する
                    this.SplitProgress.Minimum = 0;
                    this.SplitProgress.Maximum = inputDocument.PageCount;
                    this.SplitProgress.Value = 0;
                }));

                for (int page = 0; page < inputDocument.PageCount; page++)
                {
                    // Pages with zero height or width are skipped and write no files, so the
                    // numbering has gaps. If only the second of three pages is empty, Page1 and
                    // Page3 are written.
                    if (inputDocument.Pages[page].Height.Value != 0)
                    {
                        if (inputDocument.Pages[page].Width.Value != 0)
                        {
                            using (PdfSharp.Pdf.PdfDocument outputDocument = new PdfSharp.Pdf.PdfDocument())
                            {
                                this.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    this.SplitProgress.Value = page;
                                }));

                                // Each kept page goes into its own one-page document. Its file
                                // number is page + 1, so index 0 becomes Page1.pdf.
                                outputDocument.AddPage(inputDocument.Pages[page]);
                                outputDocument.Save(string.Format(pdfPath, page + 1));
                            }

                            //　Spireに変更した場所
                            using (Spire.Pdf.PdfDocument PdfDocument_1 = new Spire.Pdf.PdfDocument())
                            {
                                // The single-page PDF just saved is reloaded with Spire.Pdf, which
                                // renders its only page, index 0, to an image saved as the PNG
                                // with the same number.
                                PdfDocument_1.LoadFromFile(string.Format(pdfPath, page + 1));

                                Image image = null;
                                image= PdfDocument_1.SaveAsImage(0);

                                // Stream
                                using (Stream fs = System.IO.File.Create((string.Format(imageDirectoryFullPath, page + 1))))
                                {
                                    image.Save(fs, ImageFormat.Png);
                                }
                            }
                        }

                    }
                }
            }
        }

        private string DirectoryCreateForExport(string exportSrcDirectoryFullPath)
        {
            // Random().Next() is non-negative, giving names like Tmp_123456 under the given
            // folder. On a name clash the method calls itself to draw another.
            var railExportSrcDirectoryFullPath = exportSrcDirectoryFullPath + @"\Tmp_" + new Random().Next().ToString();

            if (Directory.Exists(railExportSrcDirectoryFullPath))
            {
                return DirectoryCreateForExport(exportSrcDirectoryFullPath);
            }

            Directory.CreateDirectory(railExportSrcDirectoryFullPath);
            Directory.CreateDirectory(railExportSrcDirectoryFullPath + @"\PDF");
            Directory.CreateDirectory(railExportSrcDirectoryFullPath + @"\PNG");

            // hideフォルダにする
            File.SetAttributes(railExportSrcDirectoryFullPath, FileAttributes.Hidden);
            return railExportSrcDirectoryFullPath;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Any close is cancelled until DialogResult is true, so the user cannot dismiss
                // the dialog during export; only the task's continuation ends it.
                if ((this.DialogResult == null) || (!(bool)this.DialogResult))
                {
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private void Rectangle_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.DragMove();
        }
    }
}
