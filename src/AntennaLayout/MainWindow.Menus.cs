/*
 * Fills the details panel from a string dictionary into labels, numeric inputs and the
 * measurements map, and handles the window's menu commands: the settings dialogs, opening the
 * manuals, showing the version, and exiting with a save prompt. It also reacts to canvas resizing
 * and mouse clicks. Two single clicks draw a new area, a click inside an area places a box after
 * type checks, and double-clicks open the scale or area details dialogs. The handlers share
 * DesignState.IsModified, which the close and exit paths read to decide whether to prompt. The
 * fields lastMousePosition and selectionRectangle carry the drawing gesture from one click to the
 * next. Most handlers catch any exception and show its full text in a message box rather than
 * letting it propagate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Media.Imaging;
using Xceed.Wpf.Toolkit;
using System.Diagnostics;
using System.Windows.Threading;
using System.IO.Compression;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using Rectangle = System.Windows.Shapes.Rectangle;
using Point = System.Windows.Point;
using Image = System.Windows.Controls.Image;
using Brushes = System.Windows.Media.Brushes;
using MessageBox = System.Windows.MessageBox;
using System.Reflection;
using static StringResolver;
using EasyWxDesign;
using System.Printing;
using Microsoft.Win32;
using System.Diagnostics.Eventing.Reader;
using ICSharpCode.SharpZipLib.Zip;
using System.Xml.Linq;
using System.Security.Cryptography;
using System.Windows.Xps.Packaging;
using PdfSharp.Pdf;
using PdfSharp.Xps;

namespace AntennaLayout
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public sealed partial class MainWindow : Window
    {
        /// <summary>
        /// Loads one record into the details panel. An empty value under the checked key sends the
        /// record to ShowResults instead, and nothing here changes. Otherwise the rows are rebuilt,
        /// area visibility is reapplied, and every field is shown in a control and copied into a
        /// fresh measurements map.
        /// </summary>
        private void BuildDetailsPanel(Dictionary<string, string> dict)
        {
            // The indexer throws KeyNotFoundException if this key is absent, so every record must
            // carry it, even if only with an empty value.
            if (string.IsNullOrEmpty(dict[Resolve(1491300011)]))
            {
                ShowResults(dict);
                return;
            }

            BuildAntennaRows(PanelEleven, true);

            ApplyAreaVisibility();

            // The map is replaced rather than cleared, so values from an earlier record never
            // remain. Dictionary.Add throws ArgumentException on a duplicate key, so each resolved
            // name below must be distinct.
            measurements = new Dictionary<string, double>();

            FirstValueLabel.Text = dict[Resolve(1491299995)];
            // The label shows the raw string and the map stores its integer value. Convert.ToInt32
            // throws FormatException on an empty or non-numeric string such as "12.5".
            measurements.Add(Resolve(1491299995), Convert.ToInt32(dict[Resolve(1491299995)]));
            InfoLabelTwo.Text = dict[Resolve(1491299983)];
            measurements.Add(Resolve(1491299983), Convert.ToInt32(dict[Resolve(1491299983)]));
            InfoLabelThree.Text = dict[Resolve(1491299971)];
            measurements.Add(Resolve(1491299971), Convert.ToInt32(dict[Resolve(1491299971)]));
            FourthValueLabel.Text = dict[Resolve(1491300023)];
            measurements.Add(Resolve(1491300023), Convert.ToInt32(dict[Resolve(1491300023)]));

            // The input shows blank for a missing, empty or zero value, while the map records 0
            // for those cases. For example, "0" and a missing key both give a blank input and 0,
            // while "7" gives 7 in both.
            CountInput1.Value = ReadNullableInt(dict, Resolve(1491300011));
            measurements.Add(Resolve(1491300011), ReadInt(dict, Resolve(1491300011)));

            CountInput2.Value = ReadNullableInt(dict, Resolve(1491300308));
            measurements.Add(Resolve(1491300308), ReadInt(dict, Resolve(1491300308)));

            CountInput7.Value = ReadNullableInt(dict, Resolve(1491300063));
            measurements.Add(Resolve(1491300063), ReadInt(dict, Resolve(1491300063)));

            CountInput8.Value = ReadNullableInt(dict, Resolve(1491300051));
            measurements.Add(Resolve(1491300051), ReadInt(dict, Resolve(1491300051)));

            CountInput3.Value = ReadNullableInt(dict, Resolve(1491300296));
            measurements.Add(Resolve(1491300296), ReadInt(dict, Resolve(1491300296)));

            CountInput4.Value = ReadNullableInt(dict, Resolve(1491300348));
            measurements.Add(Resolve(1491300348), ReadInt(dict, Resolve(1491300348)));

            CountInput5.Value = ReadNullableInt(dict, Resolve(1491300336));
            measurements.Add(Resolve(1491300336), ReadInt(dict, Resolve(1491300336)));

            CountInput6.Value = ReadNullableInt(dict, Resolve(1491300185));
            measurements.Add(Resolve(1491300185), ReadInt(dict, Resolve(1491300185)));

            CountInput9.Value = ReadNullableInt(dict, Resolve(1491299881));
            measurements.Add(Resolve(1491299881), ReadInt(dict, Resolve(1491299881)));

            InfoLabelFive.Text = dict[Resolve(1491299933)];
            measurements.Add(Resolve(1491299933), Convert.ToInt32(dict[Resolve(1491299933)]));

            CountInput10.Value = ReadNullableInt(dict, Resolve(1491299920));
            measurements.Add(Resolve(1491299920), ReadInt(dict, Resolve(1491299920)));

            IntegerInputTwentyThree.Value = ReadNullableInt(dict, Resolve(1491300324));
            measurements.Add(Resolve(1491300324), ReadInt(dict, Resolve(1491300324)));

            IntegerInputTwentyFour.Value = ReadNullableInt(dict, Resolve(1491300119));
            measurements.Add(Resolve(1491300119), ReadInt(dict, Resolve(1491300119)));

            IntegerInputTwentyFive.Value = ReadNullableInt(dict, Resolve(1491300102));
            measurements.Add(Resolve(1491300102), ReadInt(dict, Resolve(1491300102)));

            // This field is optional: a missing key shows a fallback resource string in the label
            // and stores 0 through ReadInt. A present but empty value shows an empty label and
            // also stores 0.
            InfoLabelSix.Text = dict.ContainsKey(Resolve(1491299910)) ? dict[Resolve(1491299910)] : Resolve(1491302862);
            measurements.Add(Resolve(1491299910), ReadInt(dict, Resolve(1491299910)));

            IntegerInputTwentyOne.Value = ReadNullableInt(dict, Resolve(1491299962));
            measurements.Add(Resolve(1491299962), ReadInt(dict, Resolve(1491299962)));

            IntegerInputTwentyTwo.Value = ReadNullableInt(dict, Resolve(1491299950));
            measurements.Add(Resolve(1491299950), ReadInt(dict, Resolve(1491299950)));

            IntegerInputTwentySix.Value = ReadNullableInt(dict, Resolve(1491299938));
            measurements.Add(Resolve(1491299938), ReadInt(dict, Resolve(1491299938)));

            // In English mode this value is parsed as a double, otherwise as an Int64, and each is
            // formatted with its own format string. In non-English mode a fractional value such as
            // "3.5" makes Convert.ToInt64 throw FormatException.
            if (DesignState.GetLanguage() == DesignState.Language.English)
            {
                LabelTwelve.Text = Convert.ToDouble(dict[Resolve(1491300246)]).ToString(Resolve(1491302854));
                measurements.Add(Resolve(1491300246), Convert.ToDouble(dict[Resolve(1491300246)]));
            }
            else
            {
                LabelTwelve.Text = Convert.ToInt64(dict[Resolve(1491300246)]).ToString(Resolve(1491302905));
                measurements.Add(Resolve(1491300246), Convert.ToInt64(dict[Resolve(1491300246)]));
            }

            // The next four fields are optional: a missing key leaves the label empty and stores
            // 0. A key that is present with an empty value still reaches Convert.ToInt32 and
            // throws.
            if (dict.ContainsKey(Resolve(1491300039)))
            {
                FirstLabel.Text = dict[Resolve(1491300039)];
                measurements.Add(Resolve(1491300039), Convert.ToInt32(dict[Resolve(1491300039)]));
            }
            else
            {
                FirstLabel.Text = string.Empty;
                measurements.Add(Resolve(1491300039), 0);
            }
            if (dict.ContainsKey(Resolve(1491300090)))
            {
                HeightLabel.Text = dict[Resolve(1491300090)];
                measurements.Add(Resolve(1491300090), Convert.ToInt32(dict[Resolve(1491300090)]));
            }
            else
            {
                HeightLabel.Text = string.Empty;
                measurements.Add(Resolve(1491300090), 0);
            }
            if (dict.ContainsKey(Resolve(1491300073)))
            {
                DepthLabel.Text = dict[Resolve(1491300073)];
                measurements.Add(Resolve(1491300073), Convert.ToInt32(dict[Resolve(1491300073)]));
            }
            else
            {
                DepthLabel.Text = string.Empty;
                measurements.Add(Resolve(1491300073), 0);
            }
            if (dict.ContainsKey(Resolve(1491299868)))
            {
                FourthLabel.Text = dict[Resolve(1491299868)];
                measurements.Add(Resolve(1491299868), Convert.ToInt32(dict[Resolve(1491299868)]));
            }
            else
            {
                FourthLabel.Text = string.Empty;
                measurements.Add(Resolve(1491299868), 0);
            }

            // The remaining numeric inputs all follow one pattern: blank for missing, empty or
            // zero values, and 0 in the map for missing or empty ones.
            IntegerInputOne.Value = ReadNullableInt(dict, Resolve(1491299859));
            measurements.Add(Resolve(1491299859), ReadInt(dict, Resolve(1491299859)));

            IntegerInputTwo.Value = ReadNullableInt(dict, Resolve(1491300232));
            measurements.Add(Resolve(1491300232), ReadInt(dict, Resolve(1491300232)));

            IntegerInputThree.Value = ReadNullableInt(dict, Resolve(1491300287));
            measurements.Add(Resolve(1491300287), ReadInt(dict, Resolve(1491300287)));

            IntegerInputFour.Value = ReadNullableInt(dict, Resolve(1491300274));
            measurements.Add(Resolve(1491300274), ReadInt(dict, Resolve(1491300274)));

            IntegerInputFive.Value = ReadNullableInt(dict, Resolve(1491300257));
            measurements.Add(Resolve(1491300257), ReadInt(dict, Resolve(1491300257)));

            IntegerInputSix.Value = ReadNullableInt(dict, Resolve(1491300173));
            measurements.Add(Resolve(1491300173), ReadInt(dict, Resolve(1491300173)));

            IntegerInputTen.Value = ReadNullableInt(dict, Resolve(1491299846));
            measurements.Add(Resolve(1491299846), ReadInt(dict, Resolve(1491299846)));

            IntegerInputSeven.Value = ReadNullableInt(dict, Resolve(1491300145));
            measurements.Add(Resolve(1491300145), ReadInt(dict, Resolve(1491300145)));

            IntegerInputEight.Value = ReadNullableInt(dict, Resolve(1491300133));
            measurements.Add(Resolve(1491300133), ReadInt(dict, Resolve(1491300133)));

            IntegerInputNine.Value = ReadNullableInt(dict, Resolve(1491299893));
            measurements.Add(Resolve(1491299893), ReadInt(dict, Resolve(1491299893)));
        }

        /// <summary>
        /// Returns null when the key is missing, the value is empty, or it parses to 0, so zero is
        /// shown as no value; otherwise it returns the parsed integer. Non-numeric text throws
        /// FormatException, and values beyond Int32 range throw OverflowException.
        /// </summary>
        private int? ReadNullableInt(Dictionary<string, string> dict, string name)
        {
            // The checks short-circuit from left to right, so the indexer and the conversion run
            // only after ContainsKey and the empty test have passed.
            if (!dict.ContainsKey(name) || string.IsNullOrEmpty(dict[name]) || Convert.ToInt32(dict[name]) == 0)
            {
                return null;
            }
            return Convert.ToInt32(dict[name]);
        }

        /// <summary>
        /// Like ReadNullableInt but keeps zero: a missing key, an empty value and "0" all give 0,
        /// so the map cannot tell them apart.
        /// </summary>
        private int ReadInt(Dictionary<string, string> dict, string name)
        {
            if (!dict.ContainsKey(name) || string.IsNullOrEmpty(dict[name]))
            {
                return 0;
            }
            return Convert.ToInt32(dict[name]);
        }

        /// <summary>
        /// Opens the general settings dialog as a modal child of this window, passing gridVisible
        /// in before it is shown.
        /// </summary>
        private void OpenGeneralSettings(object sender, RoutedEventArgs e)
        {
            try
            {
                ParameterSettingsWindow settingsWindow = new ParameterSettingsWindow();
                settingsWindow.SetUnsavedChanges(gridVisible);
                settingsWindow.Owner = this;
                // The design is marked modified only when the dialog returns true and EditMenuItem
                // is enabled. A cancelled dialog or a disabled menu leaves IsModified unchanged.
                if (settingsWindow.ShowDialog() == true && EditMenuItem.IsEnabled == true)
                {
                    DesignState.IsModified = true;
                }
            }
            catch (Exception exc)
            {
                // The full exception text, stack trace included, is shown, and the handler then
                // returns normally.
                MessageBox.Show(exc.ToString());
            }
        }

        /// <summary>
        /// Same flow as OpenGeneralSettings, but with the project dialog, which receives
        /// gridVisible through SetProjectMode.
        /// </summary>
        private void OpenProjectInfo(object sender, RoutedEventArgs e)
        {
            try
            {
                SettingsDialog settingsDialog = new SettingsDialog();
                settingsDialog.SetProjectMode(gridVisible);
                settingsDialog.Owner = this;
                if (settingsDialog.ShowDialog() == true && EditMenuItem.IsEnabled == true)
                {
                    DesignState.IsModified = true;
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.ToString());
            }
        }

        /// <summary>
        /// Tries the application manual first, choosing the English setting when the language is
        /// English, then falls back to the default manual. If neither file exists, the command does
        /// nothing and shows no message.
        /// </summary>
        private void OpenManualOne(object sender, RoutedEventArgs e)
        {
            try
            {
                // The setting is appended to StartupPath without an added separator, so one of the
                // two must already supply it.
                string path = DesignState.StartupPath + EasyWxDesign.Properties.Settings.Default.AppManual1;
                if (DesignState.GetLanguage() == DesignState.Language.English)
                    path = DesignState.StartupPath + EasyWxDesign.Properties.Settings.Default.AppManual1EN;
                if (File.Exists(path))
                {
                    // Process.Start with a document path opens the file in the program registered
                    // for its type; the return skips the fallback lookup.
                    System.Diagnostics.Process.Start(path);
                    return;
                }
                path = DesignState.StartupPath + EasyWxDesign.Properties.Settings.Default.DefaultManual1;
                if (DesignState.GetLanguage() == DesignState.Language.English)
                    path = DesignState.StartupPath + EasyWxDesign.Properties.Settings.Default.DefaultManual1EN;
                if (File.Exists(path))
                    System.Diagnostics.Process.Start(path);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.ToString());
            }
        }

        /// <summary>
        /// Same two-step lookup as OpenManualOne, using the second manual's settings.
        /// </summary>
        private void OpenManualTwo(object sender, RoutedEventArgs e)
        {
            try
            {
                string path = DesignState.StartupPath + EasyWxDesign.Properties.Settings.Default.AppManual2;
                if (DesignState.GetLanguage() == DesignState.Language.English)
                    path = DesignState.StartupPath + EasyWxDesign.Properties.Settings.Default.AppManual2EN;
                if (File.Exists(path))
                {
                    System.Diagnostics.Process.Start(path);
                    return;
                }
                path = DesignState.StartupPath + EasyWxDesign.Properties.Settings.Default.DefaultManual2;
                if (DesignState.GetLanguage() == DesignState.Language.English)
                    path = DesignState.StartupPath + EasyWxDesign.Properties.Settings.Default.DefaultManual2EN;
                if (File.Exists(path))
                    System.Diagnostics.Process.Start(path);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.ToString());
            }
        }

        // 窗口关闭事件
        private void ConfirmClose(object sender, CancelEventArgs e)
        {
            // Records that a save has started, so the catch can tell a failed save from other
            // errors.
            bool saving = false;
            try
            {
                // This directory under the application base is deleted recursively on every close
                // attempt, before the user is asked anything. It is therefore gone even when the
                // close is cancelled afterwards.
                string v03FileDirPath = System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase + Resolve(1491296269);
                if (Directory.Exists(v03FileDirPath))
                {
                    Directory.Delete(v03FileDirPath, true);
                }
                // When nothing is modified, no prompt appears and WPF completes the close
                // normally.
                if (DesignState.IsModified)
                {
                    // Yes saves and exits, Cancel keeps the window open, and any other result
                    // exits without saving.
                    System.Windows.Forms.DialogResult dialogResult = new ConfirmDialog().ShowDialog();
                    if (dialogResult == System.Windows.Forms.DialogResult.Yes)
                    {
                        // The save dialog appears only when currentFilePath is null or empty. A
                        // non-empty path is saved to directly, without checking that the file
                        // still exists.
                        if (string.IsNullOrEmpty(currentFilePath) && !File.Exists(currentFilePath))
                        {
                            var sav1FilePathSaveFileDialog = new Microsoft.Win32.SaveFileDialog()
                            {
                                Filter = Resolve(1491296963),
                            };
                            bool? savFileDialogResult = sav1FilePathSaveFileDialog.ShowDialog();
                            if (savFileDialogResult == true)
                            {
                                saving = true;
                                SaveProject(sav1FilePathSaveFileDialog.FileName);
                                // Environment.Exit ends the process at once, so the rest of the
                                // closing sequence never runs after a successful save.
                                System.Environment.Exit(0);
                            }
                            else
                            {
                                // Dismissing the save dialog cancels the close, which keeps the
                                // window open along with its unsaved changes.
                                e.Cancel = true;
                            }
                        }
                        else
                        {
                            saving = true;
                            SaveProject(currentFilePath);
                            System.Environment.Exit(0);
                        }
                    }
                    else if (dialogResult == System.Windows.Forms.DialogResult.Cancel)
                    {
                        e.Cancel = true;
                        return;
                    }
                    else
                    {
                        // Choosing not to save exits immediately and discards the changes.
                        System.Environment.Exit(0);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                // A failed save cancels the close so unsaved work is kept. Any other error still
                // exits the process, unless the close was already cancelled.
                if (saving) e.Cancel = true;
                if (!e.Cancel) System.Environment.Exit(0);
            }
        }

        /// <summary>
        /// Menu exit command with the same prompt as ConfirmClose. Here every exit goes through
        /// Environment.Exit, and nothing deletes the directory that ConfirmClose removes.
        /// </summary>
        private void SaveAndExit(object sender, RoutedEventArgs e)
        {
            try
            {
                if (DesignState.IsModified)
                {
                    System.Windows.Forms.DialogResult drrresult = new ConfirmDialog().ShowDialog();
                    if (drrresult == System.Windows.Forms.DialogResult.Yes)
                    {
                        if (string.IsNullOrEmpty(currentFilePath) && !File.Exists(currentFilePath))
                        {
                            var safeFilePathFileNameSaveFileDialog = new Microsoft.Win32.SaveFileDialog()
                            {
                                Filter = Resolve(1491296963),
                            };
                            // Dismissing this save dialog simply returns to the window; there is
                            // no close event to cancel.
                            bool? clickCountSaveFileDialogResult = safeFilePathFileNameSaveFileDialog.ShowDialog();
                            if (clickCountSaveFileDialogResult == true)
                            {
                                SaveProject(safeFilePathFileNameSaveFileDialog.FileName);
                                System.Environment.Exit(0);
                            }
                        }
                        else
                        {
                            SaveProject(currentFilePath);
                            System.Environment.Exit(0);
                        }
                    }
                    else if (drrresult == System.Windows.Forms.DialogResult.No)
                    {
                        // No exits without saving. Cancel, or any result other than Yes and No,
                        // leaves the application running.
                        System.Environment.Exit(0);
                    }
                }
                else
                {
                    // With no unsaved changes, the application exits without a prompt.
                    System.Environment.Exit(0);
                }
            }
            catch (Exception exc)
            {
                // A failing SaveProject throws before Environment.Exit is reached, so the error is
                // shown and the application stays open with its changes intact.
                MessageBox.Show(exc.ToString());
            }
        }

        #region event
        /// <summary>
        /// English mode reads the assembly version from metadata, while other modes read the file
        /// version of the executable. The two can differ for the same build.
        /// </summary>
        private void ShowVersion(object sender, RoutedEventArgs e)
        {
            string version;
            if (DesignState.GetLanguage() == DesignState.Language.English)
            {
                version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
            else
            {
                version = FileVersionInfo.GetVersionInfo(System.Windows.Forms.Application.ExecutablePath).FileVersion;
            }
            // The same looked-up resource serves as both the message prefix and the box title.
            MessageBox.Show(DesignState.LookupResource(Resolve(1491302896)) + Resolve(1491302881) + version, DesignState.LookupResource(Resolve(1491302896)), MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// Keeps the canvas and its border fitted to the window after a resize.
        /// </summary>
        private void ResizeCanvas(object sender, SizeChangedEventArgs e)
        {
            try
            {
                // With exactly one ContentControl and an Image that has a source, RescaleItem
                // receives that control together with the size FitCanvasToImage returns. With no
                // image source, the canvas is only refitted.
                if (DesignCanvas.Children.OfType<ContentControl>().Count() == 1)
                {
                    if (DesignCanvas.Children.OfType<Image>().First().Source != null)
                    {
                        RescaleItem(DesignCanvas, DesignCanvas.Children.OfType<ContentControl>().First(), FitCanvasToImage(DesignCanvas, (BitmapImage)null), true);
                    }
                }
                // DesignCanvas must hold an Image child; without one, First throws
                // InvalidOperationException, which the catch shows.
                if (DesignCanvas.Children.OfType<Image>().First().Source == null)
                {
                    FitCanvasToImage(DesignCanvas, (BitmapImage)null);
                }
                // The border tracks the window size minus a fixed 276 units in each direction. For
                // example, a 1200 by 800 window gives a 924 by 572 border.
                CanvasBorder.Width = ActualWidth - 278 + 2;
                CanvasBorder.Height = ActualHeight - 230 + 2;

                // Zoom is reset after every resize, and both scroll bars are set to appear only
                // when the content overflows the viewport.
                ResetZoom();

                CanvasScroller.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
                CanvasScroller.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.ToString());
            }
        }

        /// <summary>
        /// Clears the previous selection and menu state, then selects the clicked scale element. A
        /// double click opens ScaleInputWindow for the first ContentControl on the canvas.
        /// </summary>
        private void EditProjectScale(object sender, MouseButtonEventArgs e)
        {
            try
            {
                HasFocusedChild();
                SelectItem(DesignCanvas);
                RefreshAreaPositions();
                ResetItemList();
                SelectItem(sender);

                if (e.ClickCount == 2)
                {
                    // The first ContentControl on the canvas is taken as the scale host. First
                    // throws if there is none, and its Tag must be a ScaleModel or the
                    // StandardLength assignment throws NullReferenceException; the catch reports
                    // either.
                    ContentControl chb1ControlContentControl = DesignCanvas.Children.OfType<ContentControl>().First() as ContentControl;
                    var zxBoardSizeConfigForm = new ScaleInputWindow();
                    zxBoardSizeConfigForm.SetContentHost(chb1ControlContentControl);
                    zxBoardSizeConfigForm.Owner = this;
                    if (zxBoardSizeConfigForm.ShowDialog() == true)
                    {
                        // The entered value is stored twice: in the PrjScale user setting, which
                        // Save writes to disk, and in the scale model's StandardLength.
                        EasyWxDesign.Properties.Settings.Default.PrjScale = Convert.ToDouble(zxBoardSizeConfigForm.ScaleInput.Value);
                        EasyWxDesign.Properties.Settings.Default.Save();

                        (chb1ControlContentControl.Tag as ScaleModel).StandardLength = Convert.ToDouble(zxBoardSizeConfigForm.ScaleInput.Value);
                        SelectTab(0);

                        DesignState.IsModified = true;

                        // After a scale change, the three later tabs are disabled, so work resumes
                        // from the first tab selected just above.
                        AntennaTab.IsEnabled = false;
                        AreaTab.IsEnabled = false;
                        ExportTab.IsEnabled = false;
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.ToString());
            }
        }

        /// <summary>
        /// Handles a click on an area's inner canvas. With a placement option checked, the click
        /// places a new box in that area after type checks. Otherwise a double left click opens the
        /// area details, and a single click selects the area and builds its editing submenu.
        /// </summary>
        private void HandleCanvasClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                HasFocusedChild();
                SelectItem(DesignCanvas);
                RefreshAreaPositions();
                ResetItemList();

                // If any of these twelve options is checked, the click is a placement rather than
                // a selection.
                if (Antenna200RadioButton.IsChecked == true || Main200RadioButton.IsChecked == true || RadioOptionSix.IsChecked == true
                    || RadioOptionEight.IsChecked == true || RadioOptionNine.IsChecked == true || Antenna200ARadioButton.IsChecked == true
                    || Main200ARadioButton.IsChecked == true || RadioOptionEleven.IsChecked == true || RadioOptionThirteen.IsChecked == true
                    || RadioOptionFourteen.IsChecked == true || Main152RadioButton.IsChecked == true || RadioOptionSixteen.IsChecked == true
                    )
                {
                    // The canvas DataContext holds the area's ContentControl, whose Content is the
                    // inner canvas and whose Tag is its AreaModel.
                    ContentControl areaControl = (sender as Canvas).DataContext as ContentControl;
                    Canvas areaCanvas = areaControl.Content as Canvas;

                    AreaModel model = areaControl.Tag as AreaModel;

                    #region 判断是否为不可修改的区域
                    // Fourteen, Main152 and Sixteen may go only into SR100 or SR152 areas, and
                    // every other placement option is refused there. Antenna200A, Eleven, Main200A
                    // and Thirteen are also refused in SR200 areas. Each refusal clears the
                    // options and shows the same message.
                    if (RadioOptionFourteen.IsChecked == true || Main152RadioButton.IsChecked == true || RadioOptionSixteen.IsChecked == true)
                    {
                        if (!(model.AreaType == DesignState.AreaType.SR100 || model.AreaType == DesignState.AreaType.SR152))
                        {
                            UncheckAreaTypes();
                            new TextViewerWindow(DesignState.LookupResource(Resolve(1491302680))) { Owner = this }.ShowDialog();
                            return;
                        }
                    }
                    else if (model.AreaType == DesignState.AreaType.SR100 || model.AreaType == DesignState.AreaType.SR152)
                    {
                        UncheckAreaTypes();
                        new TextViewerWindow(DesignState.LookupResource(Resolve(1491302680))) { Owner = this }.ShowDialog();
                        return;
                    }
                    if (Antenna200ARadioButton.IsChecked == true || RadioOptionEleven.IsChecked == true || Main200ARadioButton.IsChecked == true || RadioOptionThirteen.IsChecked == true)
                    {
                        if (model.AreaType == DesignState.AreaType.SR200)
                        {
                            UncheckAreaTypes();
                            new TextViewerWindow(DesignState.LookupResource(Resolve(1491302680))) { Owner = this }.ShowDialog();
                            return;
                        }
                    }
                    #endregion

                    #region 内层区域不能往外层其他区域画
                    if ((Antenna200ARadioButton.IsChecked == true || RadioOptionEleven.IsChecked == true || Main200ARadioButton.IsChecked == true || RadioOptionThirteen.IsChecked == true))
                    {
                        // Those same four options also need DesignState.CanAddAntenna to accept
                        // the target canvas; otherwise a different message is shown and nothing is
                        // placed.
                        if (DesignState.CanAddAntenna(areaCanvas) == false)
                        {
                            UncheckAreaTypes();
                            new TextViewerWindow(DesignState.LookupResource(Resolve(1491299252))) { Owner = this }.ShowDialog();
                            return;
                        }
                    }
                    #endregion


                    ButtonSix.IsEnabled = true;

                    // The click point is taken relative to the inner canvas and clamped to it,
                    // with model.IsBorder passed along. The box is then created and positioned at
                    // the clamped point.
                    double posX = e.GetPosition(areaCanvas).X;
                    double posY = e.GetPosition(areaCanvas).Y;

                    ClampToCanvas(areaCanvas, ref posX, ref posY, model.IsBorder);

                    ContentControl newItem = CreateAreaBox(posX, posY, areaControl, areaCanvas);// 附加项目

                    Canvas.SetLeft(newItem, posX);
                    Canvas.SetTop(newItem, posY);
                    // The options are cleared after each placement, so every new placement needs
                    // an option checked again.
                    areaCanvas.Children.Add(newItem);

                    UncheckAreaTypes();
                    DesignState.IsModified = true;
                }
                else
                {
                    ContentControl areaControl = (sender as Canvas).DataContext as ContentControl;
                    if (e.ChangedButton == MouseButton.Left && e.ClickCount == 2)
                    {
                        // This is the working area of the screen under the cursor; only its width
                        // and height are used below.
                        System.Drawing.Rectangle rect = System.Windows.Forms.Screen.FromPoint(System.Windows.Forms.Cursor.Position).WorkingArea;

                        AreaDetailsWindow detailsWindow = new AreaDetailsWindow();
                        detailsWindow.SetSelectedItem(areaControl);
                        detailsWindow.Owner = this;
                        // The window is placed at half the working-area size minus half its own
                        // size. For a 1920 by 1040 area and a 600 by 400 window, that gives Left
                        // 660 and Top 320.
                        detailsWindow.Left = rect.Width / 2 - detailsWindow.Width / 2;
                        detailsWindow.Top = rect.Height / 2 - detailsWindow.Height / 2;
                        detailsWindow.ShowDialog();
                        return;
                    }

                    SelectItem(sender);
                    // The editor is wired to the area, the canvas, the shared areaControls list,
                    // and the buttons and menu it drives. It then builds its submenu under
                    // EditMenuItem, which ResetItemList has already trimmed.
                    AreaEditor areaEditor = new AreaEditor();
                    areaEditor.SetContentControl(areaControl);
                    areaEditor.SetCanvas(DesignCanvas);
                    areaEditor.SetAreaList(areaControls);
                    areaEditor.SetDeleteButton(AddAreaButton);
                    areaEditor.SetAreaMenu(EditMenuItem);
                    areaEditor.SetEditButton(ButtonSix);
                    areaEditor.SetCopyButton(ClearMicCountButton);
                    areaEditor.SetMoveButton(ButtonFive);
                    areaEditor.BuildAreaSubmenu(EditMenuItem);
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.ToString());
            }
        }

        /// <summary>
        /// Removes every EditMenuItem entry except the first, then disables and empties
        /// EditMenuItem2. The loop runs backwards so the indexes stay valid: with 4 items it
        /// removes 3, then 2, then 1.
        /// </summary>
        private void ResetItemList()
        {
            if (EditMenuItem.Items.Count > 1)
            {
                for (int i = EditMenuItem.Items.Count - 1; i > 0; i--)
                {
                    EditMenuItem.Items.RemoveAt(i); // 移除最后一个项目
                }
            }
            EditMenuItem2.IsEnabled = false;
            EditMenuItem2.Items.Clear();
        }

        /// <summary>
        /// Draws a new area with two single clicks. The first click, with one of the four area
        /// options checked, records lastMousePosition and adds a translucent preview rectangle
        /// there. The next click at a different point swaps the preview for a real area control and
        /// ends the gesture.
        /// </summary>
        private void HandleSelectionDrag(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Double clicks are ignored, so their second click cannot complete the gesture.
                if (e.ClickCount > 1) return;

                SelectItem(DesignCanvas);
                RefreshAreaPositions();
                ResetItemList();

                if (RadioOptionOne.IsChecked == true || RadioOptionTwo.IsChecked == true || RadioOptionFour.IsChecked == true || RadioOptionThree.IsChecked == true)
                {
                    // A null lastMousePosition means no gesture is in progress.
                    if (!lastMousePosition.HasValue)
                    {
                        lastMousePosition = e.GetPosition(DesignCanvas);
                        selectionRectangle = new Rectangle { Stroke = Brushes.LimeGreen, Opacity = 0.6 };
                        // The fill colour follows the checked option, and option Four takes the
                        // final branch.
                        if (RadioOptionOne.IsChecked == true)
                        {
                            selectionRectangle.Fill = Brushes.Aquamarine;
                        }
                        else if (RadioOptionTwo.IsChecked == true)
                        {
                            selectionRectangle.Fill = new SolidColorBrush(System.Windows.Media.Color.FromRgb(120, 120, 222));
                        }
                        else if (RadioOptionThree.IsChecked == true)
                        {
                            selectionRectangle.Fill = Brushes.Plum;
                        }
                        else
                        {
                            selectionRectangle.Fill = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 204, 153));
                        }


                        Canvas.SetLeft(selectionRectangle, lastMousePosition.Value.X);
                        Canvas.SetTop(selectionRectangle, lastMousePosition.Value.Y);
                        DesignCanvas.Children.Add(selectionRectangle);
                    }
                    else
                    {
                        // A click at exactly the starting point does nothing and keeps the
                        // preview, so the gesture stays open.
                        if (e.GetPosition(DesignCanvas).X != lastMousePosition.Value.X || e.GetPosition(DesignCanvas).Y != lastMousePosition.Value.Y)
                        {
                            DesignCanvas.Children.Remove(selectionRectangle);
                            ContentControl areaItem = CreateAreaControl();
                            // The position is read from the preview rectangle before the fields
                            // are cleared below.
                            Canvas.SetLeft(areaItem, Canvas.GetLeft(selectionRectangle));
                            Canvas.SetTop(areaItem, Canvas.GetTop(selectionRectangle));

                            DesignCanvas.Children.Add(areaItem);

                            lastMousePosition = null;
                            selectionRectangle = null;

                            // All four options are cleared, so further clicks start no new gesture
                            // until an option is chosen again.
                            RadioOptionOne.IsChecked = false;
                            RadioOptionTwo.IsChecked = false;
                            RadioOptionThree.IsChecked = false;
                            RadioOptionFour.IsChecked = false;

                            AddAreaButton.IsEnabled = true;

                            // Adding an area disables the three later tabs, just as a scale change
                            // does.
                            AntennaTab.IsEnabled = false;
                            AreaTab.IsEnabled = false;
                            ExportTab.IsEnabled = false;

                            DesignState.IsModified = true;

                        }
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.ToString());
            }
        }
        #endregion
    }
}
