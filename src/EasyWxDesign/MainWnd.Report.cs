/*
 * Builds the antenna icons placed on an area canvas, runs the mic check behind the check button,
 * and fills the report view from the current layout. CreateAntenna assembles an icon with a drag
 * thumb and a context menu, pulls its position back inside the area, and adds it to the area's
 * canvas. btnAntennaOK_Click asks Arithmetic.MicAnalysis to validate the canvas, then either moves
 * to the analysis tab or shows the error labels and one dialog. ReportLoaded calls InitMicPanel
 * and then InitDisplayPanel. InitDisplayPanel stores the amounts dictionary in _dicSysAmount,
 * which ToIntNull reads, and then calls SetViewRows. SetViewRows sizes the report grid rows
 * according to the area types present.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using System.Windows.Threading;
using Xceed.Wpf.Toolkit;
using PdfSharp.Drawing;
using System.Windows.Markup;
using System.Windows.Media.Effects;
using System.Printing;
using System.Windows.Xps.Packaging;

namespace EasyWxDesign
{
    /// <summary>
    /// MainWnd.xaml 的互動邏輯
    /// </summary>
    public partial class MainWnd : Window
    {
        #region "Create Antenna"

        /// <summary>
        /// 建立主機或拾音器(同時檢查會不會衝出邊界)
        /// </summary>
        /// <param name="area">區域</param>
        /// <param name="ant">天線資料</param>
        /// <returns></returns>
        private ContentControl CreateAntenna(ContentControl area, AntennaModel ant)
        {
            //繪製完天線才開啟Apply按鍵
            btnShowHideCoverArea.IsEnabled = true;
            btnShowHideCoverArea1.IsEnabled = true;

            //整個主機ContentControl
            ContentControl antenna = new ContentControl()
            {
                Template = this.FindResource("AntennaTemplate") as ControlTemplate,
            };

            //主機Icon (圓 + 文字(可選))
            StackPanel sp = new StackPanel()
            {
                Orientation = Orientation.Horizontal,
            };
            // The circle is the first child of the horizontal icon, so the text blocks added after
            // it sit to its right in the order they are added.
            sp.Children.Add(new Ellipse()
            {
            });
            TextBlock textBlockName = new TextBlock()
            {
                Foreground = Brushes.Red,
                Height = 16,
                FontWeight = Common.AreaFontWeight,
                FontSize = Common.AreaFontSize,
            };
            TextBlock textBlockType = new TextBlock()
            {
                Text = Common.GetWord("wID_1114"),//"型機",
                Foreground = Brushes.Red,
                Height = 16,
                FontWeight = Common.AreaFontWeight,
                FontSize = Common.AreaFontSize,
            };
            // In English mode the name and type blocks carry no text, so only the circle and the
            // number block give the icon any visible content.
            if (Common.ToolLanguage == Common.Language.EN)
            {
                textBlockName.Text = null;
                textBlockType.Text = null;
            }
            TextBlock textBlockNo = new TextBlock()
            {
                Foreground = Brushes.Red,
                Height = 16,
                FontWeight = Common.AreaFontWeight,
                FontSize = Common.AreaFontSize,
            };
            sp.Children.Add(textBlockName);
            sp.Children.Add(textBlockType);
            sp.Children.Add(textBlockNo);

            // The thumb shares the grid's single cell with the icon and is added after it. It is
            // therefore drawn on top and receives the drag. Its DataContext is the antenna control
            // itself.
            Grid g = new Grid();
            g.Children.Add(sp);
            MoveThumb thumbMove = new MoveThumb()
            {
                Cursor = Cursors.SizeAll,
                Template = this.FindResource("AntennaMoveTemplate") as ControlTemplate,
                DataContext = antenna,
            };
            g.Children.Add(thumbMove);

            antenna.Content = g;

            // The number is the canvas's child count taken before this antenna is added at the end
            // of the method. A canvas that already holds 3 children gives this antenna Number 3.
            // Moving the Add above this line would make every number one higher.
            ant.Number = (area.Content as Canvas).Children.Count;
            // Tag carries the model with the control, so handlers that only receive the control
            // can read it back.
            antenna.Tag = ant;

            // The menu object is given references to the area, this antenna, the drawing canvas
            // and several main-window controls, which are then available to its items.
            AntennaMenu antennaMenu = new AntennaMenu();
            antennaMenu.ParentControl = area;
            antennaMenu.SenderControl = antenna;
            antennaMenu.CanvasDrawing = area.Content as Canvas;
            antennaMenu.BtnAnttenaOK = btnAntennaOK;
            antennaMenu.btnShowHideCoverArea = btnShowHideCoverArea;
            antennaMenu.btnShowHideCoverArea1 = btnShowHideCoverArea1;
            antennaMenu.CanvasAntenna = canvasArea;
            antennaMenu.MainMenu = miAntennaSetting;

            //右鍵Menu (刪除)
            antennaMenu.IsCreateAntenna = true;
            // IsCreateAntenna is true only while the context menu is built and is reset straight
            // afterward, so the creation-time setting applies only to this call.
            antenna.ContextMenu = antennaMenu.CreateAntennaMenu();
            //修改檢查天線數量
            antennaMenu.IsCreateAntenna = false;

            // Right-click, key and Loaded handlers are attached to each new antenna. They are not
            // attached to the area.
            antenna.MouseRightButtonDown += Antenna_MouseButtonDown;
            antenna.KeyDown += Antenna_KeyDown;
            antenna.Loaded += Antenna_Control_Loaded;

            #region "天線座標"
            // The stored coordinates are copied first, then clamped against the area size so the
            // icon is not drawn past the area's edge.
            double Iconleft = ant.LocationXRec;
            double Icontop = ant.LocationYRec;
            // With an icon width W and an area 300 wide, any X above 300 − W becomes 300 − W − 2,
            // which leaves a 2-pixel gap at the right edge.
            if (ant.LocationXRec > area.Width - ANTENNA_ICON_WIDTH) //左
            {
                Iconleft = area.Width - ANTENNA_ICON_WIDTH - 2;
                
            }
            // For bordered areas only, an X of exactly 0 is nudged 2 pixels right and a Y of
            // exactly 0 is moved 1 pixel up. Other values pass unchanged.
            if ((area.Tag as AreaModel).IsBorder)
            {
                if (ant.LocationXRec == 0)
                { Iconleft = 2; }
               
                if ((ant.LocationYRec) == 0)
                {Icontop = -1;}
            }
            // The bottom limit also uses the icon width, and it leaves a 5-pixel gap. A Y above
            // Height − W becomes Height − W − 5.
            if (ant.LocationYRec > area.Height - ANTENNA_ICON_WIDTH) //上
            {
                Icontop = area.Height - ANTENNA_ICON_WIDTH - 5;
            }
            // The position is attached before the control joins the canvas, so the icon never
            // appears at the canvas origin.
            Canvas.SetLeft(antenna, Iconleft);
            Canvas.SetTop(antenna, Icontop);
            #endregion

            (area.Content as Canvas).Children.Add(antenna);

            // The returned control is already a child of the area's canvas, so callers must not
            // add it again.
            return antenna;
        }
        #endregion

        #region "Apply Antenna(MicAnalysis)"

        /// <summary>
        /// 拾音器檢查按鍵
        /// </summary>
        void btnAntennaOK_Click(object sender, RoutedEventArgs e)
        {
            // Any exception in the check is shown to the user in full, and the handler returns
            // normally.
            try
            {
                // Reset runs before analysis so labels from a previous check do not stay visible
                // next to the new result.
                InitAreaAndErrMsg();

                //檢查拾音器
                bool IsArea1OutOfMixer = false;
                bool IsArea2OutOfMixer = false;
                bool IsArea2RangeNotEqual = false;

                Arithmetic arithmetic = new Arithmetic(canvasArea);
                arithmetic.IsImportPrj = _isImportPrj;

                // A true result means the layout passed, and the view moves to tab index 1.
                if (arithmetic.MicAnalysis(ref IsArea1OutOfMixer, ref IsArea2OutOfMixer, ref IsArea2RangeNotEqual))
                {
                    //切換至analysis表單
                    SetTabItemHeaderAndNavigation(1);
                }
                else
                {
                    // On failure the generic error text and the NG labels are always shown, even
                    // when no specific flag was set.
                    lblErr.Text = Common.GetWord("wID_1121");
                    lblCheck.Visibility = Visibility.Visible;
                    lblNG.Visibility = Visibility.Visible;
                    lblErr.Visibility = Visibility.Visible;
                    // At most one dialog appears, chosen by priority: area-1 overflow first, then
                    // area-2 overflow, then the range mismatch. If no flag is set, only the labels
                    // are shown.
                    if (IsArea1OutOfMixer)
                    {
                        ErrorDlg dlg = new ErrorDlg(Common.GetWord("wID_1182") /*"客區和麥克風拾音範圍不可超出主機覆蓋範圍"*/);

                        // Owning the dialog by this window keeps it modal over the main window.
                        // ShowDialog blocks until it closes.
                        dlg.Owner = this;
                        dlg.ShowDialog();
                    }
                    else if (IsArea2OutOfMixer)
                    {
                        ErrorDlg dlg = new ErrorDlg(Common.GetWord("wID_1183") /*"拾音器範圍超出主機覆蓋範圍"*/);

                        dlg.Owner = this;
                        dlg.ShowDialog();
                    }
                    else if (IsArea2RangeNotEqual)
                    {
                        ErrorDlg dlg = new ErrorDlg(Common.GetWord("wID_1184") /*"1個客區的拾音器數量為 0 或 > 2 個時，SP104 數量和拾音器數量應該相同"*/);

                        dlg.Owner = this;
                        dlg.ShowDialog();
                    }
                }

                // The project is marked changed whether the check passed or failed.
                Common.PROJECT_IS_CHANGED = true;
            }
            catch (Exception ex)
            {
                // The full exception text, including the stack trace, goes to a message box, and
                // nothing is rethrown.
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }
        #endregion

        #region "Report MicOutput and Amount"

        /// <summary>
        /// 結果報告順序執行
        /// </summary>
        private void ReportLoaded()
        {
            // The mic panel is built in view mode, which also writes the overall mic total into
            // lblSum. The amount labels are filled after it.
            InitMicPanel(panelMicReport, true);

            InitDisplayPanel();
        }

        /// <summary>
        /// 繪製預算書中的拾音器訊息
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="isView"></param>
        private void InitMicPanel(StackPanel panel, bool isView)
        {
            // View mode uses FONT_SIZE with read-only numbers, a heading and a running total. Edit
            // mode uses size 12 with editable TextBoxes, no heading and no total.
            double fontSize = (isView) ? FONT_SIZE : 12;

            int total = 0;
            // Clearing first keeps repeated calls from stacking duplicate rows in the panel.
            panel.Children.Clear();
            if (isView)
            {
                panel.Children.Add(new TextBlock()
                {
                    Text = Common.GetWord("wID_1124"),//"拾音器數量",
                    FontSize = fontSize,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center
                });
            }

            // Child 0 of panelMicAnalysis is skipped. Every later child is cast to a Grid whose
            // child 0 is a TextBlock holding the area name and whose child 2 is an IntegerUpDown
            // holding the count.
            for (int i = 1; i < panelMicAnalysis.Children.Count; ++i)
            {
                Grid gridMicArea = panelMicAnalysis.Children[i] as Grid;
                // Each area row is a 50-high grid. It has 5-pixel spacer rows above and below, and
                // two content rows (name, then mic label plus value). Its columns are a star
                // column for labels, a DLIM_MAX-wide value column and a 31-wide unit column.
                Grid gridMic = new Grid() { Height = 50 };
                gridMic.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(5) });
                gridMic.RowDefinitions.Add(new RowDefinition() { });
                gridMic.RowDefinitions.Add(new RowDefinition() { });
                gridMic.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(5) });
                gridMic.ColumnDefinitions.Add(new ColumnDefinition() { });
                gridMic.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(DLIM_MAX) });
                gridMic.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(31) });

                TextBlock areaname = new TextBlock()
                {
                    Text = (gridMicArea.Children[0] as TextBlock).Text,
                    FontSize = fontSize,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center
                };
                gridMic.Children.Add(areaname);
                Grid.SetRow(areaname, 1);
                Grid.SetColumn(areaname, 0);
                TextBlock micLabel = new TextBlock()
                {
                    Text = Common.GetWord("wID_1125"),
                    FontSize = fontSize,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center
                };
                gridMic.Children.Add(micLabel);
                Grid.SetRow(micLabel, 2);
                Grid.SetColumn(micLabel, 0);

                // A null count is displayed as "0" in both modes, so an untouched up-down still
                // yields a number.
                IntegerUpDown numericMic = gridMicArea.Children[2] as IntegerUpDown;

                if (isView)
                {
                    TextBlock numberMic = new TextBlock()
                    {
                        Text = (numericMic.Value == null) ? "0" : numericMic.Value.ToString(),
                        FontSize = fontSize,
                        Foreground = Brushes.Blue,
                        HorizontalAlignment = HorizontalAlignment.Center,
                        VerticalAlignment = VerticalAlignment.Center
                    };
                    gridMic.Children.Add(numberMic);
                    Grid.SetRow(numberMic, 2);
                    Grid.SetColumn(numberMic, 1);

                    // Areas with counts 2, null and 3 give texts "2", "0" and "3", so the total
                    // becomes 5. Null is already turned into "0", so the empty check never skips
                    // an area.
                    if (!string.IsNullOrEmpty(numberMic.Text))
                    {
                        total += Convert.ToInt32(numberMic.Text);
                    }
                }
                else
                {
                    // Edit mode puts the same starting value in a bordered TextBox. These values
                    // are not summed and lblSum is left untouched.
                    TextBox numberMic = new TextBox()
                    {
                        Text = (numericMic.Value == null) ? "0" : numericMic.Value.ToString(),
                        FontSize = fontSize,
                        Foreground = Brushes.Blue,
                        BorderBrush = Brushes.Black,
                        HorizontalAlignment = HorizontalAlignment.Center,
                        VerticalAlignment = VerticalAlignment.Center
                    };
                    gridMic.Children.Add(numberMic);
                    Grid.SetRow(numberMic, 2);
                    Grid.SetColumn(numberMic, 1);
                }

                TextBlock unit = new TextBlock()
                {
                    Text = Common.GetWord("wID_1126"),//"台",
                    FontSize = fontSize,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center
                };
                gridMic.Children.Add(unit);
                Grid.SetRow(unit, 2);
                Grid.SetColumn(unit, 2);

                panel.Children.Add(gridMic);
            }

            // lblSum is written only in view mode, so an edit-mode rebuild leaves the last
            // displayed total in place.
            if (isView)
            {
                lblSum.Text = total.ToString();
            }
        }

        /// <summary>
        /// 初始化輸出表單
        /// </summary>
        private void InitDisplayPanel()
        {
            // A fresh Arithmetic over canvasArea recalculates the amounts on every call. The
            // result replaces _dicSysAmount, which ToIntNull reads below.
            Arithmetic arithmetic = new Arithmetic(canvasArea);
            arithmetic.IsImportPrj = _isImportPrj;
            _dicSysAmount = arithmetic.CalculationOutputDisplay();

            // Labels index the dictionary directly, so these keys must be present. The up-down
            // fields go through ToIntNull, which turns a missing or zero amount into an empty
            // field.
            lblSR202.Text = _dicSysAmount["SR202"].ToString();
            lblSR204.Text = _dicSysAmount["SR204"].ToString();
            lblSE200.Text = _dicSysAmount["SE200"].ToString();
            lblSA250.Text = _dicSysAmount["SA250"].ToString();
            txtST200.Value = ToIntNull("ST200");
            txtSZ200.Value = ToIntNull("SZ200");
            txtSA001.Value = ToIntNull("SA001");
            lblSR202A.Text = _dicSysAmount["SR202A"].ToString();
            lblSR204A.Text = _dicSysAmount["SR204A"].ToString();
            lblSE200A.Text = _dicSysAmount["SE200A"].ToString();
            lblSA250A.Text = _dicSysAmount["SA250A"].ToString();
            txtST200A.Value = ToIntNull("ST200A");
            txtSZ200A.Value = ToIntNull("SZ200A");
            txtSP104.Value = ToIntNull("SP104");
            lblSR102A.Text = _dicSysAmount["SR102A"].ToString();
            txtSP104R1.Value = ToIntNull("SP104R1");
            lblSR152.Text = _dicSysAmount["SR152"].ToString();
            txtST210SR152.Value = ToIntNull("ST210SR152");
            txtST250SR152.Value = ToIntNull("ST250SR152");
            txtST510SR152.Value = ToIntNull("ST510SR152");
            txtST100.Value = ToIntNull("ST100");
            txtST300.Value = ToIntNull("ST300");
            txtSZ100.Value = ToIntNull("SZ100");
            if (Common.ToolLanguage == Common.Language.EN)
            {
                // TTL is formatted per language. "f2" always shows two decimals without grouping,
                // so 12345.5 becomes "12345.50". "N0" rounds to a whole number with group
                // separators, so the same value becomes "12,346" in a culture using commas.
                lblAmount.Text = _dicSysAmount["TTL"].ToString("f2");
            }
            else
            {
                lblAmount.Text = _dicSysAmount["TTL"].ToString("N0");
            }
            // These ten fields are emptied on every refresh and are not filled from the calculated
            // amounts.
            txtST400A.Value = null;
            txtST210A.Value = null;
            txtST250A.Value = null;
            txtST510A.Value = null;
            txtSM405A.Value = null;
            txtST400.Value = null;
            txtST210.Value = null;
            txtST250.Value = null;
            txtST510.Value = null;
            txtSM405.Value = null;

            // Row visibility is applied last, after every value is set, and it depends on the
            // current _areaList.
            SetViewRows();
        }

        /// <summary>
        /// 有Key值且不為0的話，就返回valuse，否則返回null
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private int? ToIntNull(string key)
        {
            // The key check means a missing key and a stored 0 both return null, which leaves the
            // up-down empty. A stored 4 returns 4.
            if (_dicSysAmount.ContainsKey(key) && _dicSysAmount[key] != 0)
            {
                return Convert.ToInt32(_dicSysAmount[key]);
            }

            return null;
        }

        /// <summary>
        /// 根據所佈置的主機顯示個別對應的屬性
        /// </summary>
        private void SetViewRows()
        {
            //檢查區域中的主機是哪幾種
            _hasSR200A = false;
            // All flags are cleared before the scan, so an empty _areaList leaves every type flag
            // false.
            _hasSR200 = false;
            _hasSR100OrSR152 = false;
            _hasSR100 = false;
            _hasSR152 = false;
            // Any area type other than SR200A or SR200 counts as SR100-or-SR152. Within that
            // group, anything that is not SR100 sets _hasSR152.
            foreach (var item in _areaList)
            {
                AreaModel area = item.Tag as AreaModel;
                if (area.AreaType == Common.AreaType.SR200A)
                {
                    _hasSR200A = true;
                }
                else if (area.AreaType == Common.AreaType.SR200)
                {
                    _hasSR200 = true;
                }
                else
                {
                    _hasSR100OrSR152 = true;
                    if (area.AreaType == Common.AreaType.SR100)
                    {
                        _hasSR100 = true;
                    }
                    else
                    {
                        _hasSR152 = true;
                    }
                }
            }
            //顯示全部Rows
            txtST200A.Visibility = Visibility.Visible;
            // Every field is made visible first and then collapsed selectively, so the result
            // depends only on the current flags and not on the previous call.
            txtST400A.Visibility = Visibility.Visible;
            txtSZ200A.Visibility = Visibility.Visible;
            txtST210A.Visibility = Visibility.Visible;
            txtST250A.Visibility = Visibility.Visible;
            txtST510A.Visibility = Visibility.Visible;
            txtSM405A.Visibility = Visibility.Visible;
            txtST200.Visibility = Visibility.Visible;
            txtST400.Visibility = Visibility.Visible;
            txtSZ200.Visibility = Visibility.Visible;
           
            txtSA001.Visibility = Visibility.Visible;
            txtST210.Visibility = Visibility.Visible;
            txtST250.Visibility = Visibility.Visible;
            txtST510.Visibility = Visibility.Visible;
            txtSM405.Visibility = Visibility.Visible;
            txtSP104.Visibility = Visibility.Visible;
            txtSP104R1.Visibility = Visibility.Visible;
            txtST100.Visibility = Visibility.Visible;
            txtST300.Visibility = Visibility.Visible;
            txtSZ100.Visibility = Visibility.Visible;
            txtST210SR152.Visibility = Visibility.Visible;
            txtST250SR152.Visibility = Visibility.Visible;
            txtST510SR152.Visibility = Visibility.Visible;

            // A row height of 0 hides a grid row and 25 shows it. Rows 2–8 and 13 form the SR200A
            // block.
            GridLength heightRow0 = new GridLength(0);
            GridLength heightRow25 = (_hasSR200A) ? new GridLength(25) : heightRow0;
            //SR200A ROWS
            grdReportView.RowDefinitions[2].Height = heightRow25;
            grdReportView.RowDefinitions[3].Height = heightRow25;
            grdReportView.RowDefinitions[4].Height = heightRow25;
            grdReportView.RowDefinitions[5].Height = heightRow25;
            grdReportView.RowDefinitions[6].Height = heightRow25;
            grdReportView.RowDefinitions[7].Height = heightRow25;
            grdReportView.RowDefinitions[8].Height = heightRow25;
            grdReportView.RowDefinitions[13].Height = heightRow25;
            if (!_hasSR200A)
            {
                txtST200A.Visibility = Visibility.Collapsed;
                txtST400A.Visibility = Visibility.Collapsed;
                txtSZ200A.Visibility = Visibility.Collapsed;
            }
            // In English mode rows 9–12 and their four fields are hidden even when SR200A areas
            // exist. In other languages they follow _hasSR200A.
            if (Common.ToolLanguage == Common.Language.EN)
            {
                grdReportView.RowDefinitions[9].Height = heightRow0;
                grdReportView.RowDefinitions[10].Height = heightRow0;
                grdReportView.RowDefinitions[11].Height = heightRow0;
                grdReportView.RowDefinitions[12].Height = heightRow0;
                txtST210A.Visibility = Visibility.Collapsed;
                txtST250A.Visibility = Visibility.Collapsed;
                txtST510A.Visibility = Visibility.Collapsed;
                txtSM405A.Visibility = Visibility.Collapsed;
            }
            else
            {
                grdReportView.RowDefinitions[9].Height = heightRow25;
                grdReportView.RowDefinitions[10].Height = heightRow25;
                grdReportView.RowDefinitions[11].Height = heightRow25;
                grdReportView.RowDefinitions[12].Height = heightRow25;
                if (!_hasSR200A)
                {
                    txtST210A.Visibility = Visibility.Collapsed;
                    txtST250A.Visibility = Visibility.Collapsed;
                    txtST510A.Visibility = Visibility.Collapsed;
                    txtSM405A.Visibility = Visibility.Collapsed;
                }
            }
            //SR200 ROWS
            heightRow25 = (_hasSR200) ? new GridLength(25) : heightRow0;
            // Rows 15–21 and 26 form the SR200 block and follow _hasSR200 in the same way.
            grdReportView.RowDefinitions[15].Height = heightRow25;
            grdReportView.RowDefinitions[16].Height = heightRow25;
            grdReportView.RowDefinitions[17].Height = heightRow25;
            grdReportView.RowDefinitions[18].Height = heightRow25;
            grdReportView.RowDefinitions[19].Height = heightRow25;
            grdReportView.RowDefinitions[20].Height = heightRow25;
            grdReportView.RowDefinitions[21].Height = heightRow25;
            grdReportView.RowDefinitions[26].Height = heightRow25;
            // Row 27 starts visible and rows 14 and 28 start as 20-high separators, then the
            // branch below adjusts them. With only SR200A areas, row 14 is reset to 0 while 27 and
            // 28 stay visible. With neither type, rows 14, 27 and 28 are all 0 and SA001 is
            // hidden. With only SR200, row 14 is 0 and rows 27 and 28 stay.
            grdReportView.RowDefinitions[27].Height = new GridLength(25);
            grdReportView.RowDefinitions[14].Height = (_hasSR200A) ? new GridLength(20) : heightRow0;
            grdReportView.RowDefinitions[28].Height = (_hasSR200A || _hasSR200) ? new GridLength(20) : heightRow0;
            if (!_hasSR200)
            {
                txtST200.Visibility = Visibility.Collapsed;
                txtST400.Visibility = Visibility.Collapsed;
                txtSZ200.Visibility = Visibility.Collapsed;
                if (_hasSR200A)
                {
                    grdReportView.RowDefinitions[14].Height = heightRow0;
                }
                else
                {
                    grdReportView.RowDefinitions[27].Height = heightRow0;
                    txtSA001.Visibility = Visibility.Collapsed;
                }
            }
            // English mode overrides the branch above: row 27 and SA001 are hidden regardless of
            // the types present, and so are rows 22–25 with their four fields.
            if (Common.ToolLanguage == Common.Language.EN)
            {
                grdReportView.RowDefinitions[27].Height = heightRow0;                
                txtSA001.Visibility = Visibility.Collapsed;

                grdReportView.RowDefinitions[22].Height = heightRow0;
                grdReportView.RowDefinitions[23].Height = heightRow0;
                grdReportView.RowDefinitions[24].Height = heightRow0;
                grdReportView.RowDefinitions[25].Height = heightRow0;
                txtST210.Visibility = Visibility.Collapsed;
                txtST250.Visibility = Visibility.Collapsed;
                txtST510.Visibility = Visibility.Collapsed;
                txtSM405.Visibility = Visibility.Collapsed;
            }
            else
            {
                grdReportView.RowDefinitions[22].Height = heightRow25;
                grdReportView.RowDefinitions[23].Height = heightRow25;
                grdReportView.RowDefinitions[24].Height = heightRow25;
                grdReportView.RowDefinitions[25].Height = heightRow25;
                if (!_hasSR200)
                {
                    txtST210.Visibility = Visibility.Collapsed;
                    txtST250.Visibility = Visibility.Collapsed;
                    txtST510.Visibility = Visibility.Collapsed;
                    txtSM405.Visibility = Visibility.Collapsed;
                }
            }
            //SR100 and SR152 ROWS
            heightRow25 = (_hasSR100OrSR152) ? new GridLength(25) : heightRow0;
            // Rows 29, 34, 35 and 39 show for either SR100 or SR152. Rows 30 and 32 show only for
            // SR100. Rows 31, 33 and 36–38 show only for SR152.
            grdReportView.RowDefinitions[29].Height = heightRow25;
            grdReportView.RowDefinitions[30].Height = (_hasSR100) ? new GridLength(25) : heightRow0;
            grdReportView.RowDefinitions[31].Height = (_hasSR152) ? new GridLength(25) : heightRow0;
            grdReportView.RowDefinitions[32].Height = (_hasSR100) ? new GridLength(25) : heightRow0;
            grdReportView.RowDefinitions[33].Height = (_hasSR152) ? new GridLength(25) : heightRow0;
            grdReportView.RowDefinitions[34].Height = heightRow25;
            grdReportView.RowDefinitions[35].Height = heightRow25;
            grdReportView.RowDefinitions[36].Height = (_hasSR152) ? new GridLength(25) : heightRow0;
            grdReportView.RowDefinitions[37].Height = (_hasSR152) ? new GridLength(25) : heightRow0;
            grdReportView.RowDefinitions[38].Height = (_hasSR152) ? new GridLength(25) : heightRow0;
            grdReportView.RowDefinitions[39].Height = heightRow25;
            if (!_hasSR100)
            {
                // Collapsing the fields as well as zeroing their rows keeps hidden inputs out of
                // the layout even where a row height is shared.
                txtSP104.Visibility = Visibility.Collapsed;
            }
            if (!_hasSR152)
            {
                txtSP104R1.Visibility = Visibility.Collapsed;
                txtST210SR152.Visibility = Visibility.Collapsed;
                txtST250SR152.Visibility = Visibility.Collapsed;
                txtST510SR152.Visibility = Visibility.Collapsed;
            }
            if (!_hasSR100OrSR152)
            {
                txtST100.Visibility = Visibility.Collapsed;
                txtST300.Visibility = Visibility.Collapsed;
                txtSZ100.Visibility = Visibility.Collapsed;
            }
        }
        #endregion
        /// <summary>
        /// 重新整理使用量按鍵
        /// </summary>
        private void btnCalculation_Click(object sender, RoutedEventArgs e)
        {
            // Recalculation is delegated to Calculation. Any exception it raises is shown in full
            // in a message box, and the handler returns normally.
            try
            {
                Calculation();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }
    }
}
