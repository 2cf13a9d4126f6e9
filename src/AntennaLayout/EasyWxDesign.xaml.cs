/*
 * Loads a saved layout canvas from files under a base path, puts it in the window, and rebuilds
 * the editing state of its areas and antennas. LoadDesign drives the flow: it parses the canvas,
 * swaps it in, hooks mouse handlers, then calls RefreshAreas, ApplyConfiguration and
 * ArrangeAntennas in that order. ApplyConfiguration decides from which dictionaries are non-null
 * whether to build a details panel of per-area integer inputs (BuildDetailsPanel,
 * CreateAntennaInput) and whether to update the status labels (UpdateStatus). The fields
 * areaControls and antennaUpDowns are refilled by BuildDetailsPanel and read afterwards by
 * ArrangeAntennas, and ColorPowerIndicator fills each antenna's marker by its power level.
 */
using System;
using System.IO;
using System.Windows;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Windows.Markup;
using System.Collections.Generic;
using System.Windows.Shapes;
using Path = System.IO.Path;
using Point = System.Windows.Point;
using Brushes = System.Windows.Media.Brushes;
using Color = System.Windows.Media.Color;
using ColorConverter = System.Windows.Media.ColorConverter;
using ProgressBar = System.Windows.Controls.ProgressBar;
using MessageBox = System.Windows.MessageBox;

namespace AntennaLayout
{
    public sealed partial class MainWindow : Window
    {
        /// <summary>
        /// Does nothing unless the file checked first exists under basePath. Paths are built by
        /// plain string concatenation with no separator added. The window size is applied only when
        /// both sizes are given and the image file exists. The three dictionaries are handed
        /// unchanged to ApplyConfiguration.
        /// </summary>
        private void LoadDesign(string basePath, bool? areaEnabled, double? windowWidth, double? windowHeight, Dictionary<string, object> results, Dictionary<string, bool> states, Dictionary<string, string> details)
        {
            // Compared against areaEnabled ?? false further down, so a null areaEnabled counts as
            // false.
            bool expected = true;

            if (File.Exists(basePath + StringResolver.Resolve(1491297894)))
            {
                FileStream stream;

                // The stream comes from the first of three candidate files that exists, in this
                // order. The third candidate is the same file the outer check just found, so the
                // throw below is reached only if that file disappears between the checks.
                if (File.Exists(basePath + StringResolver.Resolve(1491302637)))
                {
                    stream = new FileStream(basePath + StringResolver.Resolve(1491302637), FileMode.Open);
                }
                else if (File.Exists(basePath + StringResolver.Resolve(1491302630)))
                {
                    stream = new FileStream(basePath + StringResolver.Resolve(1491302630), FileMode.Open);
                }
                else if (File.Exists(basePath + StringResolver.Resolve(1491297894)))
                {
                    stream = new FileStream(basePath + StringResolver.Resolve(1491297894), FileMode.Open);
                }
                else
                {
                    throw new Exception();
                }

                try
                {
                    // The canvas is parsed before ResetDocument runs, so a parse that throws
                    // leaves the current document untouched.
                    Canvas loadedCanvas = EasyWxDesign.Common.LoadCanvas(stream);
                    ResetDocument();
                    DesignCanvas = loadedCanvas;
                    EditMenuItem.IsEnabled = true;

                    // With the image file present, its path and name are recorded and the optional
                    // resize happens. Without it, the document is flagged blank instead.
                    if (File.Exists(basePath + StringResolver.Resolve(1491297907)))
                    {
                        imagePath = basePath + StringResolver.Resolve(1491297907);
                        imageName = StringResolver.Resolve(1491302423);
                        
                        if (windowWidth.HasValue && windowHeight.HasValue) 
                        {
                            Width = Convert.ToDouble(windowWidth);
                            Height = Convert.ToDouble(windowHeight);
                        }
                    }
                    else
                    {
                        isBlankDocument = true;
                    }

                    // These steps run only after the new canvas is in DesignCanvas, because the
                    // handlers and the host content below refer to it.
                    gridVisible = true;
                    SelectTab(0);
                    DisableTabsAfterSelected();
                    // Clearing first leaves the new canvas as the only child of the host.
                    CanvasContent.Children.Clear();
                    CanvasContent.Children.Add(DesignCanvas);
                    DesignCanvas.MouseLeftButtonDown += HandleSelectionDrag;
                    DesignCanvas.MouseRightButtonDown += ClearSelectionRectangle;
                    DesignCanvas.MouseMove += UpdateSelectionRectangle;
                    DesignCanvas.PreviewMouseWheel += HandleZoom;
                }
                catch (Exception ex)
                {
                    // The exception goes back to the caller. The finally block still disposes the
                    // stream on both paths, so the later steps work only on the in-memory canvas.
                    throw ex;
                }
                finally
                {
                    stream.Dispose();
                }

                // These run outside the try, so an exception from them propagates without the
                // rethrow above.
                RefreshPageView();
                RefreshAreas();
                ContentControl firstItem;
                // Example: areaEnabled null gives false == true, so the button is disabled. true
                // enables it, and false disables it.
                AddAreaButton.IsEnabled = (areaEnabled ?? false) == expected;
                // Must come before ArrangeAntennas. When results is non-null, BuildDetailsPanel
                // refills areaControls from the new canvas, and ArrangeAntennas walks that list.
                ApplyConfiguration(basePath, results, states, details);
                ArrangeAntennas();
                // First throws if DesignCanvas has no ContentControl child. Only the first such
                // child in child order gets the rotate menu and style.
                firstItem = DesignCanvas.Children.OfType<ContentControl>().First();
                RotateMenu rotateMenu = new RotateMenu();
                rotateMenu.SetTargetControl(firstItem);
                firstItem.Style = FindResource(StringResolver.Resolve(1491302411)) as Style;
                firstItem.ContextMenu = rotateMenu.CreateRotateMenu();
            }
        }

        /// <summary>
        /// Walks areaControls as it stands when called, normalises each area model, re-templates
        /// and re-menus each area control, and sets two buttons from whether any area holds
        /// antennas.
        /// </summary>
        private void RefreshAreas()
        {
            bool hasAntennas = false;

            foreach (ContentControl areaControl in areaControls)
            {
                var area = areaControl.Tag as EasyWxDesign.AreaModel;

                // An ID of 0 is treated as unset and copied from Number. For example, ID 0 with
                // Number 3 becomes ID 3.
                if (area.ID == 0)
                    area.ID = area.Number;

                // areaCounter only rises here, ending at the largest ID seen. For example, IDs 2,
                // 5 and 3 with a starting counter of 1 leave it at 5.
                if (area.ID > areaCounter)
                    areaCounter = area.ID;

                // A missing area type is inferred from the IsSR200 flag.
                if (area.AreaType is null)
                    area.AreaType = area.IsSR200 ? DesignState.AreaType.SR200A : DesignState.AreaType.SR200;

                areaControl.Template = FindResource(StringResolver.Resolve(1491302458)) as ControlTemplate;
                areaControl.KeyDown += HandleKeyDown;

                // Each area gets its own new editor wired to the shared canvas, list and buttons,
                // and the menu it builds replaces the control's context menu.
                AreaEditor editor = new AreaEditor();
                editor.SetContentControl(areaControl);
                editor.SetCanvas(DesignCanvas);
                editor.SetAreaList(areaControls);
                editor.SetDeleteButton(AddAreaButton);
                editor.SetAreaMenu(EditMenuItem);
                editor.SetEditButton(ButtonSix);
                editor.SetCopyButton(ClearMicCountButton);
                editor.SetMoveButton(ButtonFive);
                areaControl.ContextMenu = editor.CreateAreaContextMenu();

                // The flag becomes true as soon as any area's inner canvas holds at least one
                // ContentControl, which is how antennas are stored inside an area.
                if ((areaControl.Content as Canvas).Children.OfType<ContentControl>().Count() > 0)
                {
                    hasAntennas = true;
                }

                // A type outside these four cases leaves the background as it was.
                switch (area.AreaType)
                {
                    case DesignState.AreaType.SR200:
                        areaControl.Background = new SolidColorBrush(Color.FromRgb(120, 120, 222));
                        break;
                    case DesignState.AreaType.SR200A:
                        areaControl.Background = Brushes.Aquamarine;
                        break;
                    case DesignState.AreaType.SR152:
                        areaControl.Background = Brushes.Plum;
                        break;
                    case DesignState.AreaType.SR100:
                        areaControl.Background = new SolidColorBrush(Color.FromRgb(255, 204, 153));
                        break;
               }

                TextBlock title;
                Canvas areaCanvas = areaControl.Content as Canvas;
                // The area title is expected to be the first child of the area's inner canvas and
                // to be a TextBlock.
                title = areaCanvas.Children[0] as TextBlock;
                // Both looked-up resource texts are removed wherever they occur in the title
                // before the standard weight and size are applied.
                title.Text = title.Text.Replace(DesignState.LookupResource(StringResolver.Resolve(1491299679)), string.Empty).Replace(DesignState.LookupResource(StringResolver.Resolve(1491299660)), string.Empty);
                title.FontWeight = DesignState.HeavyFontWeight;
                title.FontSize = DesignState.DefaultFontSize;
            }

            // The two buttons are always switched together: on if some area has antennas, off
            // otherwise.
            if (hasAntennas)
            {
                ClearMicCountButton.IsEnabled = true;
                ButtonFive.IsEnabled = true;
            }
            else
            {
                ClearMicCountButton.IsEnabled = false;
                ButtonFive.IsEnabled = false;
            }
        }

        /// <summary>
        /// Four cases. With both results and states null, nothing happens. With results null and
        /// states set, the mic list is built and then the status updated. With results set, the
        /// details panel is built, the two apply buttons follow one flag, and the status is updated
        /// if states is present. The details dictionary is used only when a results flag is true
        /// and details is non-null.
        /// </summary>
        private void ApplyConfiguration(string basePath, Dictionary<string, object> results, Dictionary<string, bool> states, Dictionary<string, string> details)
        {
            if (results is null)
            {
                if (states is not null)
                {
                    BuildMicList();
                    UpdateStatus(basePath, states);
                }
            }
            else
            {
                BuildDetailsPanel(results);
                // The indexer throws KeyNotFoundException if results lacks the key. ApplyButton
                // then mirrors the same value.
                ApplyMicCountButton.IsEnabled = Convert.ToBoolean(results[StringResolver.Resolve(1491298181)]);
                ApplyButton.IsEnabled = ApplyMicCountButton.IsEnabled;

                if (states is not null)
                {
                    UpdateStatus(basePath, states);
                }

                // This is the same results flag BuildDetailsPanel tests to choose its header.
                if (Convert.ToBoolean(results[StringResolver.Resolve(1491298062)]) && details is not null)
                {
                    BuildDetailsPanel(details);
                }
            }
        }

        /// <summary>
        /// Rebuilds areaControls and antennaUpDowns from scratch, puts a header in DetailsPanel,
        /// then classifies every ContentControl on DesignCanvas as an area or a free item. Each
        /// area's title yields one input row via CreateAntennaInput.
        /// </summary>
        private void BuildDetailsPanel(Dictionary<string, object> results)
        {
            // Replacing the lists drops entries from any earlier load. ArrangeAntennas relies on
            // this list holding only areas of the current canvas.
            areaControls = new List<ContentControl>();
            antennaUpDowns = new List<Xceed.Wpf.Toolkit.IntegerUpDown>();

            // Two flags pick one of three headers. If the first is false, a single text is
            // appended. If both are true, a two-row grid shows a red result plus a wrapped hint
            // across both columns. If the first is true and the second false, a one-row grid shows
            // a blue result.
            if (Convert.ToBoolean(results[StringResolver.Resolve(1491298062)]))
            {
                if (Convert.ToBoolean(results[StringResolver.Resolve(1491298110)]))
                {
                    Grid header;
                    Grid headerGrid = new Grid();
                    headerGrid.RowDefinitions.Add(new RowDefinition());
                    headerGrid.RowDefinitions.Add(new RowDefinition());
                    headerGrid.ColumnDefinitions.Add(new ColumnDefinition());
                    headerGrid.ColumnDefinitions.Add(new ColumnDefinition());
                        header = headerGrid;
                    // Three TextBlocks are declared in one statement: the label, the result, and
                    // the hint that is assigned on the next line.
                    TextBlock label = new TextBlock(){Text = DesignState.LookupResource(StringResolver.Resolve(1491302439)), FontSize = 14, VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center}, result = new TextBlock(){Text = DesignState.LookupResource(StringResolver.Resolve(1491302484)), FontSize = 14, Foreground = Brushes.Red, VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center}, hint;

                    hint = new TextBlock(){Text = DesignState.LookupResource(StringResolver.Resolve(1491302469)), FontSize = 14, Foreground = Brushes.Red, TextWrapping = TextWrapping.Wrap, VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center};

                    Grid.SetRow(label, 0);
                    Grid.SetColumn(label, 0);
                    header.Children.Add(label);
                    Grid.SetRow(result, 0);
                    Grid.SetColumn(result, 1);
                    header.Children.Add(result);
                    Grid.SetRow(hint, 1);
                    Grid.SetColumn(hint, 0);
                    Grid.SetColumnSpan(hint, 2);
                    header.Children.Add(hint);
                    // Inserting at index 0 keeps the header above anything already in the panel,
                    // whereas the no-flag text below is appended at the end.
                    DetailsPanel.Children.Insert(0, header);
                }
                else
                {
                    Grid header;
                    Grid headerGrid = new Grid();
                    headerGrid.ColumnDefinitions.Add(new ColumnDefinition());
                    headerGrid.ColumnDefinitions.Add(new ColumnDefinition());
                    header = headerGrid;
                    TextBlock label = new TextBlock() { Text = DesignState.LookupResource(StringResolver.Resolve(1491302439)), FontSize = 14, VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center }, result = new TextBlock() { Text = DesignState.LookupResource(StringResolver.Resolve(1491302522)), FontSize = 14, Foreground = Brushes.Blue, VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center };

                    Grid.SetRow(label, 0);
                    Grid.SetColumn(label, 0);
                    header.Children.Add(label);
                    Grid.SetRow(result, 0);
                    Grid.SetColumn(result, 1);
                    header.Children.Add(result);
                    DetailsPanel.Children.Insert(0, header);
                }
            }
            else
            {
                DetailsPanel.Children.Add(new TextBlock(){Text = DesignState.LookupResource(StringResolver.Resolve(1491302507)), FontSize = 14, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center});
            }

            ContentControl areaControl;
            Canvas areaCanvas;
            TextBlock areaTitle;
            // Children whose Tag is an AreaModel are areas. Every other ContentControl gets the
            // item style, loses its context menu, and has its transform origin centred.
            foreach (var item in DesignCanvas.Children.OfType<ContentControl>())
            {
                if (item.Tag is not null && item.Tag is EasyWxDesign.AreaModel)
                {
                    item.Template = FindResource(StringResolver.Resolve(1491302458)) as ControlTemplate;
                    item.KeyDown += HandleKeyDown;
                    areaControls.Add(item);
                    areaControl = item;
                    areaCanvas = areaControl.Content as Canvas;
                    // Inside an area, ContentControls are antennas and only get their template.
                    // Every other child is cast to TextBlock and produces one input row, so such
                    // children must be TextBlocks or areaTitle is null.
                    for (int index = 0; index < areaCanvas.Children.Count; index++)
                    {
                        if (areaCanvas.Children[index] is ContentControl)
                        {
                            (areaCanvas.Children[index] as ContentControl).Template = FindResource(StringResolver.Resolve(1491302808)) as ControlTemplate;
                        }
                        else
                        {
                            areaTitle = areaCanvas.Children[index] as TextBlock;
                            // Only the title's first line is used. For example, a title of
                            // "Hall\n3" gives "Hall". The row is tied to the area by its Number.
                            antennaUpDowns.Add(CreateAntennaInput(results, areaTitle.Text.Split('\n')[0], (item.Tag as EasyWxDesign.AreaModel).Number));
                        }
                    }
                }
                else
                {
                    item.Style = FindResource(StringResolver.Resolve(1491302411)) as Style;
                    item.ContextMenu = null;
                    // A relative origin of (0.5, 0.5) makes rotations and scales pivot on the
                    // element's centre.
                    item.RenderTransformOrigin = new Point(0.5, 0.5);
                }
            }
        }

        /// <summary>
        /// Builds one 60-pixel row and appends it to DetailsPanel. The row has four grid rows (a
        /// 5-pixel pad, the title, then label, input and unit, then a 5-pixel pad) and three
        /// columns (star, 40 and 30 pixels wide). Returns the input, whose Tag holds the area
        /// number.
        /// </summary>
        private Xceed.Wpf.Toolkit.IntegerUpDown CreateAntennaInput(Dictionary<string, object> results, string title, int areaNumber)
        {
            Grid row = new Grid();
            row.Height = 60;
            row.RowDefinitions.Add(new RowDefinition(){Height = new GridLength(5)});
            row.RowDefinitions.Add(new RowDefinition());
            row.RowDefinitions.Add(new RowDefinition());
            row.RowDefinitions.Add(new RowDefinition(){Height = new GridLength(5)});
            row.ColumnDefinitions.Add(new ColumnDefinition());
            row.ColumnDefinitions.Add(new ColumnDefinition(){Width = new GridLength(40)});
            row.ColumnDefinitions.Add(new ColumnDefinition(){Width = new GridLength(30)});

            TextBlock titleText = new TextBlock(){Text = title, FontSize = 14, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center};

            row.Children.Add(titleText);
            Grid.SetRow(titleText, 1);
            Grid.SetColumn(titleText, 0);

            TextBlock labelText = new TextBlock(){Text = DesignState.LookupResource(StringResolver.Resolve(1491302790)), FontSize = 14, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center};

            row.Children.Add(labelText);
            Grid.SetRow(labelText, 2);
            Grid.SetColumn(labelText, 0);

            Xceed.Wpf.Toolkit.IntegerUpDown newUpDown = new Xceed.Wpf.Toolkit.IntegerUpDown();
            newUpDown.ShowButtonSpinner = false; ;
            // The lower bound is 0 and no upper bound is set.
            newUpDown.Minimum = 0;
            newUpDown.FontSize = 14; ;
            // The area number in Tag is how OnMicCountChanged can tell which area an edited input
            // belongs to.
            newUpDown.Tag = areaNumber;
            
            var upDown = newUpDown;

            // Two-level lookup: one results entry holds a dictionary keyed by a resolved prefix
            // plus the area number, so area 3 reads key prefix + "3". A missing key throws, and a
            // value that is not a dictionary becomes null here.
            var areaResult = (results[StringResolver.Resolve(1491298099)] as Dictionary<string, object>)[StringResolver.Resolve(1491298253) + areaNumber.ToString()] as Dictionary<string, object>;

            // The colours are applied only when the results flag is set. Otherwise the control
            // keeps its default look.
            if (Convert.ToBoolean(results[StringResolver.Resolve(1491298062)]))
            {
                if (Convert.ToBoolean(areaResult[StringResolver.Resolve(1491298277)]))
                {
                    upDown.Background = Brushes.Red;
                    upDown.Foreground = Brushes.White;
                }
                else
                {
                    upDown.Background = Brushes.White;
                    upDown.Foreground = Brushes.Blue;
                }
            }

            // The shown value comes from the first key if it is present and non-null, otherwise
            // from the second under the same test, otherwise the text is left empty.
            if (areaResult.ContainsKey(StringResolver.Resolve(1491298246)) && areaResult[StringResolver.Resolve(1491298246)] is not null)
            {
                upDown.Text = areaResult[StringResolver.Resolve(1491298246)].ToString();
            }
            else if (areaResult.ContainsKey(StringResolver.Resolve(1491298289)) && areaResult[StringResolver.Resolve(1491298289)] is not null)
            {
                upDown.Text = areaResult[StringResolver.Resolve(1491298289)].ToString();
            }
            else
            {
                upDown.Text = string.Empty;
            }
            
            // The handler is attached after the initial text is set, so OnMicCountChanged sees
            // only later edits.
            upDown.ValueChanged += OnMicCountChanged;
            row.Children.Add(upDown);
            Grid.SetRow(upDown, 2);
            Grid.SetColumn(upDown, 1);

            TextBlock unitText = new TextBlock(){Text = DesignState.LookupResource(StringResolver.Resolve(1491302839)), FontSize = 14, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center};

            row.Children.Add(unitText);
            Grid.SetRow(unitText, 2);
            Grid.SetColumn(unitText, 2);

            // Rows are appended in the order areas and titles are met on the canvas.
            DetailsPanel.Children.Add(row);
            return upDown;
        }

        /// <summary>
        /// Shows the status text and both error labels when either of two flags is true, and hides
        /// all three otherwise. ButtonSix follows a third flag in every case. All three keys must
        /// exist in states.
        /// </summary>
        private void UpdateStatus(string basePath, Dictionary<string, bool> states)
        {
            if (states[StringResolver.Resolve(1491298139)] || states[StringResolver.Resolve(1491298165)])
            {
                // The first flag takes precedence: when both flags are true, the first message is
                // shown.
                StatusText.Text = states[StringResolver.Resolve(1491298139)] ? DesignState.LookupResource(StringResolver.Resolve(1491298116)) : DesignState.LookupResource(StringResolver.Resolve(1491302556));
                ErrorLabelOne.Visibility = Visibility.Visible;
                ErrorLabelTwo.Visibility = Visibility.Visible;
                StatusText.Visibility = Visibility.Visible;
            }
            else
            {
                ErrorLabelOne.Visibility = Visibility.Collapsed;
                ErrorLabelTwo.Visibility = Visibility.Collapsed;
                StatusText.Visibility = Visibility.Collapsed;
            }

            ButtonSix.IsEnabled = states[StringResolver.Resolve(1491298181)];
        }

        /// <summary>
        /// For every antenna in every area in areaControls, makes sure its content is a Grid of a
        /// StackPanel plus a MoveThumb, then re-templates it, rebuilds its menu, renumbers it,
        /// links it to its area and colours its marker.
        /// </summary>
        private void ArrangeAntennas()
        {
            bool hasAntennas = false;

            foreach (var areaControl in areaControls)
            {
                var areaCanvas = areaControl.Content as Canvas;
                var antennas = areaCanvas.Children.OfType<ContentControl>();
				// The count is taken once. antennas is a lazy query that ElementAt re-runs each
				// time, and the loop changes only each antenna's own content, never the area
				// canvas's children, so the count stays valid.
				int antennaCount = antennas.Count();

                if (antennaCount > 0)
                {
                    hasAntennas = true;
                }

                for (int index = 0; index < antennaCount; index++)
                {
                    ContentControl antenna = antennas.ElementAt(index);

                    antenna.Template = FindResource(StringResolver.Resolve(1491302808)) as ControlTemplate;
                    Grid antennaGrid = antenna.Content as Grid;
                    EasyWxDesign.MoveThumb moveThumb;
                    StackPanel panel;
                    // Content that is a bare StackPanel is wrapped in a Grid with the panel at
                    // index 0 and a new MoveThumb at index 1. The MoveThumb's DataContext points
                    // back to the antenna.
                    if (antennaGrid is null)
                    {
                        panel = antenna.Content as StackPanel;
                        // Content is cleared before the panel goes into the new grid, because an
                        // element can have only one logical parent.
                        antenna.Content = null;
                        antennaGrid = new Grid(){Children = { panel }};
                        moveThumb = new EasyWxDesign.MoveThumb() { Cursor = Cursors.SizeAll, Template = FindResource(StringResolver.Resolve(1491302820)) as ControlTemplate, DataContext = antenna };
                        antennaGrid.Children.Add(moveThumb);
                        antenna.Content = antennaGrid;
                    }
                    else
                    {
                        // An already-wrapped grid is expected to hold the thumb at index 1. It is
                        // re-templated and rebound to this antenna.
                        EasyWxDesign.MoveThumb existingThumb = antennaGrid.Children[1] as EasyWxDesign.MoveThumb;
                        existingThumb.Template = FindResource(StringResolver.Resolve(1491302820)) as ControlTemplate;
                        existingThumb.DataContext = antenna;

                        // A trailing Ellipse marks a range circle, which is redrawn and recorded
                        // in HasEllipseShape. Freshly wrapped grids have only two children, so
                        // this check runs only in this branch.
                        if (antennaGrid.Children[antennaGrid.Children.Count - 1] is Ellipse)
                        {
                            HasEllipseShape = true;
                            DesignState.DrawRangeCircle(antenna);
                        }
                    }

                    // Index 0 is the StackPanel in both branches, so its texts get the standard
                    // weight and size.
                    foreach (TextBlock text in (antennaGrid.Children[0] as StackPanel).Children.OfType<TextBlock>())
                    {
                        text.FontWeight = DesignState.HeavyFontWeight;
                        text.FontSize = DesignState.DefaultFontSize;
                    }

                    AntennaContextMenu menu = new AntennaContextMenu();
                    menu.AreaControl(areaControl);
                    menu.SetContentControl(antenna);
                    menu.SetCanvas(areaControl.Content as Canvas);
                    menu.EditButton(ButtonSix);
                    menu.MoveButton(ClearMicCountButton);
                    menu.DeleteButton(ButtonFive);
                    menu.AreaCanvas(DesignCanvas);
                    menu.AntennaMenuItem(EditMenuItem2);
                    // Refresh suppression is switched on only while the menu is built and switched
                    // off straight after.
                    menu.SuppressRefresh(true);
                    antenna.ContextMenu = menu.BuildContextMenu();
                    menu.SuppressRefresh(false);
                    // The numbering just after these handlers follows child order and restarts at
                    // 1 in each area. For example, an area's third antenna gets Number 3. AreaID
                    // copies the area's ID, which RefreshAreas may have filled in from Number.
                    antenna.MouseRightButtonDown += OnAreaMouseDown;
                    antenna.KeyDown += OnAreaKeyDown;
                    (antenna.Tag as EasyWxDesign.AntennaModel).Number = index + 1;
                    (antenna.Tag as EasyWxDesign.AntennaModel).AreaID = (areaControl.Tag as EasyWxDesign.AreaModel).ID;
                    // Runs after the Tag updates, using the antenna's model as it now stands.
                    ColorPowerIndicator(antenna);
                }
            }

            // The button is only ever turned on here. When no area has antennas, it keeps whatever
            // UpdateStatus or earlier code set.
            if (hasAntennas)
            {
                ButtonSix.IsEnabled = true;
            }
        }

        /// <summary>
        /// Fills the marker by power level: High is lime green, Middle orange and Low red. Any
        /// other level, or any antenna type outside the three tested, leaves the fill unchanged.
        /// </summary>
        private void ColorPowerIndicator(ContentControl antenna)
        {
            // Expects the grid layout ArrangeAntennas builds, with the StackPanel at index 0 and a
            // Polygon as its first child.
            StackPanel panel = ((antenna.Content as Grid).Children[0] as StackPanel);
            EasyWxDesign.AntennaModel model = antenna.Tag as EasyWxDesign.AntennaModel;

            // All three antenna types use the same level-to-colour mapping.
            if (model.AntennaType == DesignState.AntennaType.Sub100)
            {
                if (model.Alvl == DesignState.PowerLvl.High)
                {
                    (panel.Children[0] as Polygon).Fill = Brushes.LimeGreen;
                }
                else if (model.Alvl == DesignState.PowerLvl.Middle)
                {
                    (panel.Children[0] as Polygon).Fill = Brushes.Orange;
                }
                else if (model.Alvl == DesignState.PowerLvl.Low)
                {
                    (panel.Children[0] as Polygon).Fill = Brushes.Red;
                }
            }
            else if (model.AntennaType == DesignState.AntennaType.Sub200)
            {
                // Same mapping as the branch above, for this antenna type.
                if (model.Alvl == DesignState.PowerLvl.High)
                {
                    (panel.Children[0] as Polygon).Fill = Brushes.LimeGreen;
                }
                else if (model.Alvl == DesignState.PowerLvl.Middle)
                {
                    (panel.Children[0] as Polygon).Fill = Brushes.Orange;
                }
                else if (model.Alvl == DesignState.PowerLvl.Low)
                {
                    (panel.Children[0] as Polygon).Fill = Brushes.Red;
                }
            }
            else if (model.AntennaType == DesignState.AntennaType.Sub152)
            {
                // Same mapping again for the last tested type. Other types fall through with no
                // change.
                if (model.Alvl == DesignState.PowerLvl.High)
                {
                    (panel.Children[0] as Polygon).Fill = Brushes.LimeGreen;
                }
                else if (model.Alvl == DesignState.PowerLvl.Middle)
                {
                    (panel.Children[0] as Polygon).Fill = Brushes.Orange;
                }
                else if (model.Alvl == DesignState.PowerLvl.Low)
                {
                    (panel.Children[0] as Polygon).Fill = Brushes.Red;
                }
            }
        }
    }
}
