/*
 * Computes estimated equipment amounts and prints them as a report. btnPrint_Click first calls
 * Calculation, which copies the spinner counts into _dicSysAmount, runs the estimate and writes
 * the total into lblAmount. It then builds an off-screen 8-column Grid: PrintAmount adds the
 * title, count rows and total, and PrintAnalysis optionally adds a scaled copy of the layout
 * canvas with a side panel. The grid is written to a hidden temporary XPS file, which is reopened
 * and sent to the printer chosen in the dialog. Calculation must run before PrintAmount, because
 * the printed total is read back from lblAmount.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Xps.Packaging;
using MessageBox = System.Windows.MessageBox;
using Rect = System.Windows.Rect;
using Xceed.Wpf.Toolkit;
using static System.Math;
using System.Windows.Documents;

namespace EasyWxDesign
{
	public partial class MainWnd : Window
	{
		#region 打印
		/// <summary>
		/// 计算数量
		/// </summary>
		/// <returns>不需要估算是false</returns>
		private bool Calculation()
		{
			#region 主机
			// Convert.ToInt64 on a boxed int? turns an empty spinner (null) into 0, so every key
			// is always written and the estimate never sees a missing count.
			_dicSysAmount["ST200"] = Convert.ToInt64(txtST200.Value);
			_dicSysAmount["ST400"] = Convert.ToInt64(txtST400.Value);
			_dicSysAmount["ST210"] = Convert.ToInt64(txtST210.Value);
			_dicSysAmount["ST250"] = Convert.ToInt64(txtST250.Value);
			_dicSysAmount["ST510"] = Convert.ToInt64(txtST510.Value);
			_dicSysAmount["SM405"] = Convert.ToInt64(txtSM405.Value);
			_dicSysAmount["SZ200"] = Convert.ToInt64(txtSZ200.Value);
			_dicSysAmount["SA001"] = Convert.ToInt64(txtSA001.Value);

			_dicSysAmount["ST200A"] = Convert.ToInt64(txtST200A.Value);
			_dicSysAmount["ST400A"] = Convert.ToInt64(txtST400A.Value);
			_dicSysAmount["ST210A"] = Convert.ToInt64(txtST210A.Value);
			_dicSysAmount["ST250A"] = Convert.ToInt64(txtST250A.Value);
			_dicSysAmount["ST510A"] = Convert.ToInt64(txtST510A.Value);
			_dicSysAmount["SM405A"] = Convert.ToInt64(txtSM405A.Value);
			_dicSysAmount["SZ200A"] = Convert.ToInt64(txtSZ200A.Value);

			_dicSysAmount["SP104"] = Convert.ToInt64(txtSP104.Value);
			_dicSysAmount["SP104R1"] = Convert.ToInt64(txtSP104R1.Value);

			_dicSysAmount["ST210SR152"] = Convert.ToInt64(txtST210SR152.Value);
			_dicSysAmount["ST250SR152"] = Convert.ToInt64(txtST250SR152.Value);
			_dicSysAmount["ST510SR152"] = Convert.ToInt64(txtST510SR152.Value);
			_dicSysAmount["ST100"] = Convert.ToInt64(txtST100.Value);
			_dicSysAmount["ST300"] = Convert.ToInt64(txtST300.Value);
			_dicSysAmount["SZ100"] = Convert.ToInt64(txtSZ100.Value);
			#endregion
			// A fresh Arithmetic per call works on canvasArea; Convert.ToInt32(lblSum.Text) throws
			// on non-numeric text, and that exception reaches the handler in btnPrint_Click.
			Arithmetic arithmetic = new Arithmetic(canvasArea);
			arithmetic.IsImportPrj = _isImportPrj;
			// 估算数量
			if (arithmetic.CalculationEstimateAmount(_dicSysAmount, Convert.ToInt32(lblSum.Text)))
			{
				// English shows two decimals ("f2": 1234.5 becomes "1234.50"); other languages
				// round to a whole number with group separators ("N0": 1234.5 becomes "1,235" in a
				// comma-grouping culture).
				if (Common.ToolLanguage== Common.Language.EN)
				{
					lblAmount.Text = _dicSysAmount["TTL"].ToString("f2");// 总价
				}
				else
				{
					lblAmount.Text = _dicSysAmount["TTL"].ToString("N0");// 总价
				}
				return true;
			}
			else
			{
				// When the estimate fails, the error dialog is modal, so printing stops until the
				// user closes it.
				ErrorDlg dlg = new ErrorDlg(Common.GetWord("wID_0041")) { Owner = this };
				dlg.ShowDialog();
				return false;
			}
		}
		/// <summary>
		/// 打印按钮事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnPrint_Click(object sender, RoutedEventArgs e)
		{
			// The button stays disabled for the whole run, which blocks a second click while
			// dialogs are open; it is re-enabled on every exit path, including after the exception
			// message.
			btnPrint.IsEnabled = false;
			try
			{
				//打印前清除临时文件
				String xpsDir = System.IO.Path.Combine(System.Environment.CurrentDirectory, "XPS");
				// The folder is deleted and recreated so that any temporary XPS files left by
				// earlier runs are removed; a locked leftover file makes Delete throw, which ends
				// in the MessageBox below.
				if (System.IO.Directory.Exists(xpsDir))
				{
					System.IO.Directory.Delete(xpsDir, true);
				}
				System.IO.Directory.CreateDirectory(xpsDir);
				System.IO.File.SetAttributes(xpsDir, System.IO.FileAttributes.Hidden);


				if (Calculation() == false)
				{
					btnPrint.IsEnabled = true;
					return;
				}
				bool isAnalysis;
				// The answer decides whether the layout picture from PrintAnalysis is added; any
				// result other than true, including closing the dialog, means no picture.
				var confirmDlg = new ConfirmDlg(Common.GetWord("wID_0042")) { Owner = this, Width = 230 };
				isAnalysis = confirmDlg.ShowDialog() == true ? true : false;

				PrintDialog printDialog = new PrintDialog();
				if (printDialog.ShowDialog() == true)
				{
					// 构建显示视图
					Grid grid = new Grid();
					// The fixed columns add up to 10+30+400+150+80+10+30 = 710, so the star column
					// gets the remaining 40 of the 750 width.
					grid.Width = 750;
					grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10) });
					grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });
					grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(400) });
					grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(150) });
					grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80) });
					grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10) });
					grid.ColumnDefinitions.Add(new ColumnDefinition());
					grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });

					PrintAmount(grid);

					if (isAnalysis)
					{
						PrintAnalysis(grid);
					}

					// The grid is never shown in a window, so it must be measured and arranged
					// against the printable area by hand; otherwise it has no layout size when the
					// XPS writer renders it.
					Size pageSize = new Size(printDialog.PrintableAreaWidth, printDialog.PrintableAreaHeight);
					// 创建打印页面对象
					grid.Measure(pageSize);
					grid.Arrange(new Rect(new System.Windows.Point(0, 0), pageSize));
					// A random number is used as the file name; the folder was emptied above, so a
					// name clash is unlikely.
					String tmpXps = System.IO.Path.Combine(xpsDir, new Random().Next().ToString() + ".xps");
					// 保存原始缩放比率
					var trans = grid.LayoutTransform;
					// The layout transform is cleared while writing so the XPS page is rendered at
					// 1:1, and it is restored afterwards.
					grid.LayoutTransform = null;
					// 创建xps临时文件
					var package = System.IO.Packaging.Package.Open(tmpXps, FileMode.Create);
					// The file is marked hidden as soon as Package.Open creates it, matching the
					// hidden folder.
					System.IO.File.SetAttributes(tmpXps, System.IO.FileAttributes.Hidden);
					XpsDocument doc = new XpsDocument(package);
					//利用XpsDocumentWriter类打印页面到xps文件中
					XpsDocument.CreateXpsDocumentWriter(doc).Write(grid);
					// Document and package must both be closed before the same path is opened
					// again for reading.
					doc.Close();
					package.Close();
					// 还原原始比例
					grid.LayoutTransform = trans;
					//打开xps文件
					doc = new XpsDocument(tmpXps, FileAccess.Read);
					// Printing from the reopened file uses its fixed document sequence, so the
					// printer gets the same paginated pages as the XPS file.
					var fixedDocSeq = doc.GetFixedDocumentSequence();
					try
					{
						//执行打印
						try
						{
							// An exception from PrintDocument is swallowed here, so the finally
							// block still closes and deletes the file and the outer handler shows
							// no message.
							printDialog.PrintDocument(fixedDocSeq.DocumentPaginator, "");
						}
						catch { }
					}
					finally
					{
						//打印完成后，关闭xps文件的访问
						doc.Close();
						//删除xps文件
						if (System.IO.File.Exists(tmpXps))
						{
							try
							{
								// A failed delete is ignored; the next print run removes the file
								// when it clears the XPS folder.
								System.IO.File.Delete(tmpXps);
							}
							catch { }
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Any other failure, including one from Calculation, the dialogs or the XPS steps,
				// is shown as its message text.
				MessageBox.Show(ex.Message);
			}
			btnPrint.IsEnabled = true;
		}
		/// <summary>
		/// 构建打印的第一页
		/// </summary>
		/// <param name="grid">布局容器</param>
		private void PrintAmount(Grid grid)
		{
			// Row 0 is an empty top margin; the title goes in row 1 and spans all 8 columns.
			grid.RowDefinitions.Add(new RowDefinition { Height = _heightReport });
			grid.RowDefinitions.Add(new RowDefinition { Height = _heightReport });
			TextBlock lbl = GetPrintLable(Common.GetWord("wID_0006"));
			lbl.HorizontalAlignment = HorizontalAlignment.Center;
			Grid.SetColumnSpan(lbl, 8);
			Grid.SetRow(lbl, grid.RowDefinitions.Count - 1);
			grid.Children.Add(lbl);

			grid.RowDefinitions.Add(new RowDefinition { Height = _heightReport });
			lbl = GetPrintLable(Common.GetWord("wID_1142"));
			lbl.HorizontalAlignment = HorizontalAlignment.Center;
			Grid.SetRow(lbl, grid.RowDefinitions.Count - 1);
			Grid.SetColumnSpan(lbl, 8);
			grid.Children.Add(lbl);

			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5) });
			grid.RowDefinitions.Add(new RowDefinition { Height = _heightReport });
			// The count line starts at column 1, which indents it by the 10-unit first column.
			lbl = GetPrintLable(Common.GetWord("wID_1129") + lblSum.Text + Common.GetWord("wID_1126"));
			lbl.TextDecorations = TextDecorations.Underline;
			Grid.SetRow(lbl, grid.RowDefinitions.Count - 1);
			Grid.SetColumn(lbl, 1);
			Grid.SetColumnSpan(lbl, 7);
			grid.Children.Add(lbl);

			// Each block below adds rows only when its flag is set. When both _hasSR200A and
			// _hasSR200 are true, the SR200A block prints counts summed over the A and non-A
			// spinners and the SR200 block skips its own count rows, so each count is printed
			// once.
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5) });
		
			//除不包含基本器件计算其他器件
			if (_hasSR200A)
			{

				AddPrintDataRow(grid, Common.GetWord("wID_1131"), Common.GetWord("wID_1211"), string.IsNullOrEmpty(lblSR202A.Text) ? "0" : lblSR202A.Text,Common.GetWord("wID_1130"));
				AddPrintDataRow(grid, Common.GetWord("wID_1132"), Common.GetWord("wID_1212"), string.IsNullOrEmpty(lblSR204A.Text) ? "0" : lblSR204A.Text, Common.GetWord("wID_1130"));
				AddPrintDataRow(grid, Common.GetWord("wID_1133"), Common.GetWord("wID_1213"), string.IsNullOrEmpty(lblSE200A.Text) ? "0" : lblSE200A.Text, Common.GetWord("wID_1130"));
				AddPrintDataRow(grid, Common.GetWord("wID_1134"), Common.GetWord("wID_1214"), string.IsNullOrEmpty(lblSA250A.Text) ? "0" : lblSA250A.Text, Common.GetWord("wID_1130"));
				// ST100 is added to ST200 counts here; it is printed on its own only when neither
				// SR200 variant is present. Example: ST200A=2, ST200 empty, ST100=3 gives "5".
				AddPrintDataRow(grid, Common.GetWord("wID_1135"), Common.GetWord("wID_1215"), Sum(txtST200A.Value, txtST200.Value, txtST100.Value), Common.GetWord("wID_1126"));
				AddPrintDataRow(grid, Common.GetWord("wID_1136"), Common.GetWord("wID_1216"), Sum(txtST400A.Value, txtST400.Value, txtST300.Value), Common.GetWord("wID_1126"));
				// These four rows appear only for non-English output; English reports omit them.
				if (Common.ToolLanguage != Common.Language.EN)
				{
					AddPrintDataRow(grid, Common.GetWord("wID_1187"), Common.GetWord("wID_1219"), Sum(txtST210A.Value, txtST210.Value, txtST210SR152.Value), Common.GetWord("wID_1126"));
					AddPrintDataRow(grid, Common.GetWord("wID_1188"), Common.GetWord("wID_1220"), Sum(txtST250A.Value, txtST250.Value, txtST250SR152.Value), Common.GetWord("wID_1126"));
					AddPrintDataRow(grid, Common.GetWord("wID_1189"), Common.GetWord("wID_1221"), Sum(txtST510A.Value, txtST510.Value, txtST510SR152.Value), Common.GetWord("wID_1130"));
					AddPrintDataRow(grid, Common.GetWord("wID_1190"), Common.GetWord("wID_1222"), Sum(txtSM405A.Value, txtSM405.Value), Common.GetWord("wID_1130"));
				}
				AddPrintDataRow(grid, Common.GetWord("wID_1043"), Common.GetWord("wID_1217"), Sum(txtSZ200A.Value, txtSZ200.Value, txtSZ100.Value), Common.GetWord("wID_1130"));

			}
			if (_hasSR200)
			{
				AddPrintDataRow(grid, Common.GetWord("wID_1131"), Common.GetWord("wID_1223"), string.IsNullOrEmpty(lblSR202.Text) ? "0" : lblSR202.Text, Common.GetWord("wID_1130"));
				AddPrintDataRow(grid, Common.GetWord("wID_1132"), Common.GetWord("wID_1224"), string.IsNullOrEmpty(lblSR204.Text) ? "0" : lblSR204.Text, Common.GetWord("wID_1130"));
				AddPrintDataRow(grid, Common.GetWord("wID_1133"), Common.GetWord("wID_1225"), string.IsNullOrEmpty(lblSE200.Text) ? "0" : lblSE200.Text, Common.GetWord("wID_1130"));
				AddPrintDataRow(grid, Common.GetWord("wID_1134"), Common.GetWord("wID_1226"), string.IsNullOrEmpty(lblSA250.Text) ? "0" : lblSA250.Text, Common.GetWord("wID_1130"));
				if(_hasSR200A==false)
				{
					AddPrintDataRow(grid, Common.GetWord("wID_1135"), Common.GetWord("wID_1215"), Sum(txtST200.Value, txtST100.Value), Common.GetWord("wID_1126"));
					AddPrintDataRow(grid, Common.GetWord("wID_1136"), Common.GetWord("wID_1216"), Sum(txtST400.Value, txtST300.Value), Common.GetWord("wID_1126"));
					if (Common.ToolLanguage!= Common.Language.EN)
					{
						AddPrintDataRow(grid, Common.GetWord("wID_1187"), Common.GetWord("wID_1219"), Sum(txtST210.Value,txtST210SR152.Value), Common.GetWord("wID_1126"));
						AddPrintDataRow(grid, Common.GetWord("wID_1188"), Common.GetWord("wID_1220"), Sum( txtST250.Value,  txtST250SR152.Value), Common.GetWord("wID_1126"));
						AddPrintDataRow(grid, Common.GetWord("wID_1189"), Common.GetWord("wID_1221"), Sum( txtST510.Value,  txtST510SR152.Value), Common.GetWord("wID_1130"));
						// A null spinner value prints as "0", the same as the Sum helper does for
						// empty input.
						AddPrintDataRow(grid, Common.GetWord("wID_1190"), Common.GetWord("wID_1222"), txtSM405.Value  == null ? "0" : txtSM405.Value.ToString(), Common.GetWord("wID_1130"));
					}
					AddPrintDataRow(grid, Common.GetWord("wID_1043"), Common.GetWord("wID_1217"), Sum(txtSZ200.Value, txtSZ100.Value), Common.GetWord("wID_1130"));
				}
			}


			if (_hasSR200A||_hasSR200)
			{
				if (Common.ToolLanguage != Common.Language.EN)
				{
					AddPrintDataRow(grid, Common.GetWord("wID_1051"), Common.GetWord("wID_1227"), txtSA001.Value == null ? "0" : txtSA001.Value.ToString(), Common.GetWord("wID_1130"));
				}
			}

			if(_hasSR100OrSR152)
			{
				if (_hasSR100)
				{
					AddPrintDataRow(grid, Common.GetWord("wID_1137"), Common.GetWord("wID_1228"), txtSP104.Value == null ? "0" : txtSP104.Value.ToString(), Common.GetWord("wID_1130"));
					AddPrintDataRow(grid, Common.GetWord("wID_1138"), Common.GetWord("wID_1229"), string.IsNullOrEmpty(lblSR102A.Text) ? "0" : lblSR102A.Text, Common.GetWord("wID_1130"));
				}
				if (_hasSR152)
				{
					AddPrintDataRow(grid, Common.GetWord("wID_1137"), Common.GetWord("wID_1403"), txtSP104R1.Value == null ? "0" : txtSP104R1.Value.ToString(), Common.GetWord("wID_1130"));
					AddPrintDataRow(grid, Common.GetWord("wID_1138"), Common.GetWord("wID_1401"), string.IsNullOrEmpty(lblSR152.Text) ? "0" : lblSR152.Text, Common.GetWord("wID_1130"));
				}
				// With no SR200 variant present, the ST100, ST300 and SZ100 counts are not
				// included anywhere above, so they are printed here on their own.
				if (_hasSR200 == false && _hasSR200A == false)
				{
					AddPrintDataRow(grid, Common.GetWord("wID_1135"), Common.GetWord("wID_1215"), txtST100.Value==null ?"0": txtST100.Value.ToString(), Common.GetWord("wID_1126"));
					AddPrintDataRow(grid, Common.GetWord("wID_1136"), Common.GetWord("wID_1216"), txtST300.Value == null ? "0" : txtST300.Value.ToString(), Common.GetWord("wID_1126"));
					if (_hasSR152)
					{
						AddPrintDataRow(grid, Common.GetWord("wID_1187"), Common.GetWord("wID_1219"), Sum( txtST210SR152.Value), Common.GetWord("wID_1126"));
						AddPrintDataRow(grid, Common.GetWord("wID_1188"), Common.GetWord("wID_1220"), Sum( txtST250SR152.Value), Common.GetWord("wID_1126"));
						AddPrintDataRow(grid, Common.GetWord("wID_1189"), Common.GetWord("wID_1221"), Sum(txtST510SR152.Value), Common.GetWord("wID_1130"));
					}
					AddPrintDataRow(grid, Common.GetWord("wID_1043"), Common.GetWord("wID_1217"), txtSZ100.Value == null ? "0" : txtSZ100.Value.ToString(), Common.GetWord("wID_1130"));
				}
			}

		


			// Two rows are added and the total goes in the last one, so the first acts as a blank
			// gap above it.
			grid.RowDefinitions.Add(new RowDefinition { Height = _heightReport });
			grid.RowDefinitions.Add(new RowDefinition { Height = _heightReport });
			lbl = new TextBlock
			{
				Text = Common.GetWord("wID_1139") + lblAmount.Text + Common.GetWord("wID_1040"),
				FontSize = 20,
				HorizontalAlignment = HorizontalAlignment.Right,
				VerticalAlignment = VerticalAlignment.Center,
				TextDecorations = TextDecorations.Underline,
				FontWeight=FontWeights.Bold
			};
			Grid.SetRow(lbl, grid.RowDefinitions.Count - 1);
			// Spanning columns 0 to 6 and aligning right ends the total just before the 30-unit
			// right margin column.
			Grid.SetColumnSpan(lbl, 7);
			grid.Children.Add(lbl);
		}
		/// <summary>
		/// 数值求和
		/// </summary>
		/// <param name="values"></param>
		private string Sum(params int?[] values)
		{
			// Null values are skipped, so Sum() or all-empty input returns "0".
			int sumValue = 0;
			foreach (var value in values)
			{
				if(value.HasValue)
					sumValue += Convert.ToInt32(value);
			}
			return sumValue.ToString();
		}

		/// <summary>
		/// 构建布置效果图
		/// </summary>
		/// <param name="grid">布局容器</param>
		private void PrintAnalysis(Grid grid)
		{
			grid.RowDefinitions.Add(new RowDefinition { Height = _heightReport });
			TextBlock lbl = GetPrintLable(Common.GetWord("wID_1143"));
			lbl.TextDecorations = TextDecorations.Underline;
			Grid.SetRow(lbl, grid.RowDefinitions.Count - 1);
			Grid.SetColumn(lbl, 1);
			Grid.SetColumnSpan(lbl, 7);
			grid.Children.Add(lbl);

			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10) });

			// The star row takes the remaining height of the page for the picture.
			grid.RowDefinitions.Add(new RowDefinition());
			Grid areaGrid = new Grid
			{
				Width = 750,
				Height = 475,
				HorizontalAlignment = HorizontalAlignment.Center,
				VerticalAlignment = VerticalAlignment.Top
			};
			// The star column gets 750 - 200 = 550, which matches the border width, and the 200
			// column holds the side panel.
			areaGrid.ColumnDefinitions.Add(new ColumnDefinition());
			areaGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(200) });

			// The right edge is left open because the side panel's own border draws that line.
			Border border = new Border
			{
				Width = 550,
				Height = 475,
				BorderBrush = Brushes.Black,
				BorderThickness = new Thickness(1, 1, 0, 1),
				HorizontalAlignment = HorizontalAlignment.Center,
				VerticalAlignment = VerticalAlignment.Center
			};
			ImageSource imgSource = null;
			// First() throws when canvasArea has no Image child; that exception ends in the
			// handler of btnPrint_Click.
			var img = canvasArea.Children.OfType<System.Windows.Controls.Image>().First();
			imgSource = img.Source == null ? null : img.Source.Clone();
			// The background source is cleared before serialization so the XAML copy carries none;
			// the cloned source is put on the copy after parsing and back on the original below.
			img.Source = null;
			#region  MyRegion

			// Round-tripping through XAML gives a detached copy of the canvas that can be changed
			// and scaled without touching the on-screen one.
			Canvas canvas = XamlReader.Parse(XamlWriter.Save(canvasArea)) as Canvas;
			List<int> listIdx = new List<int>();
			for (int i = 0; i < canvas.Children.Count; i++)
			{
				ContentControl obj = canvas.Children[i] as ContentControl;
				if (obj != null)
				{
					// ContentControls tagged with an AreaModel get the print template; every other
					// ContentControl is marked for removal, and children that are not
					// ContentControls, such as the background Image, are kept.
					if (obj.Tag != null && obj.Tag is AreaModel)
					{
						obj.Template = FindResource("AreaTemplate") as ControlTemplate;
					}
					else
					{
						listIdx.Add(i);
					}
				}
			}
			#endregion
			// Removing from the highest index down keeps the indexes still in the list valid.
			for (var i = listIdx.Count - 1; i >= 0; i--)
			{
				canvas.Children.RemoveAt(listIdx[i]);
			}
			canvas.Children.OfType<System.Windows.Controls.Image>().First().Source = imgSource;
			// 恢复面板背景
			img.Source = imgSource;

			// The scale fits the canvas into 545 by 470, 5 units inside the 550 by 475 border, and
			// is capped at 1 so small layouts are never enlarged. Example: a 1090 by 600 canvas
			// gives min(0.5, 0.783) = 0.5.
			double ratio = Math.Min(545 / canvas.Width, 470 / canvas.Height);
			ratio = ratio < 1 ? ratio : 1;
			// A RenderTransform scales the drawing from its top-left corner without changing the
			// size used for layout.
			canvas.RenderTransform = new ScaleTransform
			{
				ScaleX = ratio,
				ScaleY = ratio
			};

			border.Child = canvas;
			areaGrid.Children.Add(border);

			border = new Border
			{
				BorderBrush = Brushes.Black,
				BorderThickness = new Thickness(1)
			};
			StackPanel stack = new StackPanel();
			// The side panel's content comes from InitMicPanel, called with false.
			InitMicPanel(stack, false);
			border.Child = stack;
			Grid.SetColumn(border, 1);
			areaGrid.Children.Add(border);

			// The picture goes into the star row added above, spanning all 8 columns.
			Grid.SetRow(areaGrid, grid.RowDefinitions.Count - 1);
			Grid.SetColumnSpan(areaGrid, 8);
			grid.Children.Add(areaGrid);
		}

		/// <summary>
		/// 打印数据
		/// </summary>
		/// <param name="grid"></param>
		/// <param name="name"></param>
		/// <param name="type"></param>
		/// <param name="number"></param>
		/// <param name="unitString"></param>
		private void AddPrintDataRow(Grid grid, string name, string type, string number, string unitString)
		{
			// This overload always passes false as the sixth argument of the six-parameter
			// overload.
			AddPrintDataRow(grid, name, type, number, unitString, false);
		}
		#endregion

	}
}
