/*
 * Fills this window's labels and number inputs with quantities computed by an AntennaLayoutPlanner
 * over DesignCanvas, shows or collapses rows of GridTwo according to which area types are on the
 * canvas, writes edited inputs back, and prints a form built from them. LoadSettings stores the
 * planner's result in the shared measurements dictionary, fills the controls from it, then calls
 * ApplyAreaVisibility. SaveSettings copies the inputs back into the same dictionary and hands it
 * to a fresh planner. OnSaveClick and OnPrintClick both go through SaveSettings, and printing goes
 * on only when it returns true. Printing writes a built grid to a temporary XPS file in a hidden
 * folder under the working directory, prints that file, then deletes it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;
using System.IO;
using System.Windows.Markup;
using Xceed.Wpf.Toolkit;
using System.Windows.Xps.Packaging;
using System.IO.Packaging;
using EasyWxDesign;
using Microsoft.Win32;

namespace AntennaLayout
{
	public sealed partial class MainWindow : Window, IComponentConnector, IStyleConnector
	{
		
		/// <summary>
		/// Replaces measurements with a fresh planner result on every call, so earlier edits in the
		/// inputs are lost. settings may be null, and then the alternative-settings flag stays
		/// false. Labels read measurements through the indexer, so a key missing from the planner's
		/// result throws KeyNotFoundException. Inputs go through GetNullableInt, which accepts
		/// missing keys.
		/// </summary>
		private void LoadSettings(Dictionary<string, string> settings)
		{
			AntennaLayoutPlanner planner = new AntennaLayoutPlanner(this.DesignCanvas);
			planner.SetUseProjectSettings(this.gridVisible);
			bool flag = false;
			// Only a stored value of exactly 1 calls SetUseAltSettings. For any other value, or a
			// null settings dictionary, the call is skipped.
			if (settings != null && this.ReadInt(settings, StringResolver.Resolve(1491302584)) == 1)
			{
				flag = true;
				planner.SetUseAltSettings(flag);
			}
			// Must come after both setter calls so the computed quantities reflect them. Every
			// read below depends on this assignment.
			this.measurements = planner.ComputeQuantities();
			this.FirstValueLabel.Text = this.measurements[StringResolver.Resolve(1491299995)].ToString();
			this.InfoLabelTwo.Text = this.measurements[StringResolver.Resolve(1491299983)].ToString();
			this.InfoLabelThree.Text = this.measurements[StringResolver.Resolve(1491299971)].ToString();
			this.FourthValueLabel.Text = this.measurements[StringResolver.Resolve(1491300023)].ToString();
			// GetNullableInt reads this.measurements, so it is only valid after the assignment
			// above.
			this.CountInput1.Value = this.GetNullableInt(StringResolver.Resolve(1491300011));
			this.CountInput7.Value = this.GetNullableInt(StringResolver.Resolve(1491300063));
			this.CountInput8.Value = this.GetNullableInt(StringResolver.Resolve(1491300051));
			this.FirstLabel.Text = this.measurements[StringResolver.Resolve(1491300039)].ToString();
			this.HeightLabel.Text = this.measurements[StringResolver.Resolve(1491300090)].ToString();
			this.DepthLabel.Text = this.measurements[StringResolver.Resolve(1491300073)].ToString();
			this.FourthLabel.Text = this.measurements[StringResolver.Resolve(1491299868)].ToString();
			this.IntegerInputOne.Value = this.GetNullableInt(StringResolver.Resolve(1491299859));
			this.IntegerInputTen.Value = this.GetNullableInt(StringResolver.Resolve(1491299846));
			this.CountInput9.Value = this.GetNullableInt(StringResolver.Resolve(1491299881));
			this.InfoLabelFive.Text = this.measurements[StringResolver.Resolve(1491299933)].ToString();
			this.CountInput10.Value = this.GetNullableInt(StringResolver.Resolve(1491299920));
			this.InfoLabelSix.Text = this.measurements[StringResolver.Resolve(1491299910)].ToString();
			this.IntegerInputTwentyThree.Value = this.GetNullableInt(StringResolver.Resolve(1491300324));
			this.IntegerInputTwentyFour.Value = this.GetNullableInt(StringResolver.Resolve(1491300119));
			this.IntegerInputTwentyFive.Value = this.GetNullableInt(StringResolver.Resolve(1491300102));
			this.IntegerInputTwentyOne.Value = this.GetNullableInt(StringResolver.Resolve(1491299962));
			this.IntegerInputTwentyTwo.Value = this.GetNullableInt(StringResolver.Resolve(1491299950));
			this.IntegerInputTwentySix.Value = this.GetNullableInt(StringResolver.Resolve(1491299938));
			// The same value is shown with one of two format strings chosen by language.
			// SaveSettings repeats this choice after the planner updates the dictionary.
			bool en = DesignState.GetLanguage() == DesignState.Language.English;
			if (en)
			{
				this.LabelTwelve.Text = this.measurements[StringResolver.Resolve(1491300246)].ToString(StringResolver.Resolve(1491302854));
			}
			else
			{
				this.LabelTwelve.Text = this.measurements[StringResolver.Resolve(1491300246)].ToString(StringResolver.Resolve(1491302905));
			}
			// These inputs are cleared instead of loaded. If they are still empty at save time,
			// Convert.ToInt64 turns the null into 0.
			this.IntegerInputTwo.Value = null;
			this.IntegerInputThree.Value = null;
			this.IntegerInputFour.Value = null;
			this.IntegerInputFive.Value = null;
			this.IntegerInputSix.Value = null;
			this.CountInput2.Value = null;
			this.CountInput3.Value = null;
			this.CountInput4.Value = null;
			this.CountInput5.Value = null;
			this.CountInput6.Value = null;
			this.IntegerInputSeven.Value = null;
			this.IntegerInputEight.Value = null;
			this.IntegerInputNine.Value = this.GetNullableInt(StringResolver.Resolve(1491299893));
			// Runs after the values are set. It looks only at areaControls and the language, not
			// at measurements.
			this.ApplyAreaVisibility();
			// The checkbox mirrors the flag used above. SaveSettings reads it back to configure
			// its own planner.
			this.ConfirmCheckBox.IsChecked = new bool?(flag);
			this.ToggleLanguage(flag);
		}

		
		/// <summary>
		/// Returns null when the key is absent or its value is exactly 0.0, so a zero quantity
		/// shows as an empty input. Other values go through Convert.ToInt32(double), which rounds
		/// to nearest with ties to even: 2.5 gives 2, 3.5 gives 4 and 2.6 gives 3. Values outside
		/// the int range throw OverflowException.
		/// </summary>
		private int? GetNullableInt(string key)
		{
			bool flag = !this.measurements.ContainsKey(key) || this.measurements[key] == 0.0;
			int? result;
			if (flag)
			{
				result = null;
			}
			else
			{
				result = new int?(Convert.ToInt32(this.measurements[key]));
			}
			return result;
		}

		
		/// <summary>
		/// Recomputes the five area flags from scratch on every call, so area controls removed
		/// since the last call no longer count. All inputs are first made visible, then some are
		/// hidden by flag and language. Rows get height 25 (20 for rows 17 and 31) or 0. The row
		/// indices are fixed to GridTwo's layout, which needs at least 43 rows.
		/// </summary>
		private void ApplyAreaVisibility()
		{
			this.hasSr200A = false;
			this.hasSr200 = false;
			this.hasOtherArea = false;
			this.hasSr100 = false;
			this.hasNonSr100 = false;
			// Each Tag is expected to be an AreaModel. The as cast yields null for anything else,
			// and reading AreaType then throws. With an empty list every flag stays false, and
			// every row this method touches ends at height 0.
			foreach (ContentControl contentControl in this.areaControls)
			{
				EasyWxDesign.AreaModel areaModel = contentControl.Tag as EasyWxDesign.AreaModel;
				// The comparisons are on a nullable enum, so a null AreaType matches neither SR200
				// type and counts as both other and non-SR100. Example: one SR200 and one SR100 on
				// the canvas set hasSr200, hasOtherArea and hasSr100, and leave hasSr200A and
				// hasNonSr100 false.
				bool flag = areaModel.AreaType == new DesignState.AreaType?(DesignState.AreaType.SR200A);
				if (flag)
				{
					this.hasSr200A = true;
				}
				else
				{
					bool flag2 = areaModel.AreaType == new DesignState.AreaType?(DesignState.AreaType.SR200);
					if (flag2)
					{
						this.hasSr200 = true;
					}
					else
					{
						this.hasOtherArea = true;
						bool flag3 = areaModel.AreaType == new DesignState.AreaType?(DesignState.AreaType.SR100);
						if (flag3)
						{
							this.hasSr100 = true;
						}
						else
						{
							this.hasNonSr100 = true;
						}
					}
				}
			}
			// Resetting to Visible first keeps inputs hidden by a previous call from staying
			// hidden.
			this.IntegerInputOne.Visibility = Visibility.Visible;
			this.IntegerInputTwo.Visibility = Visibility.Visible;
			this.IntegerInputTen.Visibility = Visibility.Visible;
			this.IntegerInputThree.Visibility = Visibility.Visible;
			this.IntegerInputFour.Visibility = Visibility.Visible;
			this.IntegerInputFive.Visibility = Visibility.Visible;
			this.IntegerInputSix.Visibility = Visibility.Visible;
			this.CountInput1.Visibility = Visibility.Visible;
			this.CountInput2.Visibility = Visibility.Visible;
			this.CountInput7.Visibility = Visibility.Visible;
			this.CountInput8.Visibility = Visibility.Visible;
			this.CountInput3.Visibility = Visibility.Visible;
			this.CountInput4.Visibility = Visibility.Visible;
			this.CountInput5.Visibility = Visibility.Visible;
			this.CountInput6.Visibility = Visibility.Visible;
			this.CountInput9.Visibility = Visibility.Visible;
			this.CountInput10.Visibility = Visibility.Visible;
			this.IntegerInputTwentyOne.Visibility = Visibility.Visible;
			this.IntegerInputTwentyTwo.Visibility = Visibility.Visible;
			this.IntegerInputTwentySix.Visibility = Visibility.Visible;
			this.IntegerInputTwentyThree.Visibility = Visibility.Visible;
			this.IntegerInputTwentyFour.Visibility = Visibility.Visible;
			this.IntegerInputTwentyFive.Visibility = Visibility.Visible;
			this.IntegerInputSeven.Visibility = Visibility.Visible;
			this.IntegerInputEight.Visibility = Visibility.Visible;
			this.IntegerInputNine.Visibility = Visibility.Visible;
			// value is a zero-height row, and value2 is 25 only when its area flag is set. Hidden
			// keeps a control's space, so the row height is what actually collapses the line.
			GridLength value = new GridLength(0.0);
			GridLength value2 = this.hasSr200A ? new GridLength(25.0) : value;
			this.GridTwo.RowDefinitions[2].Height = value2;
			this.GridTwo.RowDefinitions[3].Height = value2;
			this.GridTwo.RowDefinitions[4].Height = value2;
			this.GridTwo.RowDefinitions[5].Height = value2;
			this.GridTwo.RowDefinitions[6].Height = value2;
			this.GridTwo.RowDefinitions[7].Height = value2;
			this.GridTwo.RowDefinitions[8].Height = value2;
			this.GridTwo.RowDefinitions[13].Height = value2;
			this.GridTwo.RowDefinitions[14].Height = value2;
			this.GridTwo.RowDefinitions[15].Height = value2;
			this.GridTwo.RowDefinitions[16].Height = value2;
			if (!this.hasSr200A)
			{
				this.IntegerInputOne.Visibility = Visibility.Hidden;
				this.IntegerInputTwo.Visibility = Visibility.Hidden;
				this.IntegerInputTen.Visibility = Visibility.Hidden;
			}
			// In English, rows 9 to 12 and their four inputs are collapsed whatever the area types
			// are. Otherwise they follow hasSr200A. IntegerInputSeven, Eight and Nine are hidden
			// only in the non-English case without SR200A.
			bool flag4 = DesignState.GetLanguage() == DesignState.Language.English;
			if (flag4)
			{
				this.GridTwo.RowDefinitions[9].Height = value;
				this.GridTwo.RowDefinitions[10].Height = value;
				this.GridTwo.RowDefinitions[11].Height = value;
				this.GridTwo.RowDefinitions[12].Height = value;
				this.IntegerInputThree.Visibility = Visibility.Hidden;
				this.IntegerInputFour.Visibility = Visibility.Hidden;
				this.IntegerInputFive.Visibility = Visibility.Hidden;
				this.IntegerInputSix.Visibility = Visibility.Hidden;
			}
			else
			{
				this.GridTwo.RowDefinitions[9].Height = value2;
				this.GridTwo.RowDefinitions[10].Height = value2;
				this.GridTwo.RowDefinitions[11].Height = value2;
				this.GridTwo.RowDefinitions[12].Height = value2;
				if (!this.hasSr200A)
				{
					this.IntegerInputThree.Visibility = Visibility.Hidden;
					this.IntegerInputFour.Visibility = Visibility.Hidden;
					this.IntegerInputFive.Visibility = Visibility.Hidden;
					this.IntegerInputSix.Visibility = Visibility.Hidden;
					this.IntegerInputSeven.Visibility = Visibility.Hidden;
					this.IntegerInputEight.Visibility = Visibility.Hidden;
					this.IntegerInputNine.Visibility = Visibility.Hidden;
				}
			}
			// Row 30 is set to 25 here first and may be collapsed by the branches below.
			value2 = (this.hasSr200 ? new GridLength(25.0) : value);
			this.GridTwo.RowDefinitions[18].Height = value2;
			this.GridTwo.RowDefinitions[19].Height = value2;
			this.GridTwo.RowDefinitions[20].Height = value2;
			this.GridTwo.RowDefinitions[21].Height = value2;
			this.GridTwo.RowDefinitions[22].Height = value2;
			this.GridTwo.RowDefinitions[23].Height = value2;
			this.GridTwo.RowDefinitions[24].Height = value2;
			this.GridTwo.RowDefinitions[29].Height = value2;
			this.GridTwo.RowDefinitions[30].Height = new GridLength(25.0);
			// These heading rows are 20 high: row 17 when SR200A is present, row 31 when either
			// SR200 type is present.
			this.GridTwo.RowDefinitions[17].Height = (this.hasSr200A ? new GridLength(20.0) : value);
			this.GridTwo.RowDefinitions[31].Height = ((this.hasSr200A || this.hasSr200) ? new GridLength(20.0) : value);
			// Trace with SR200A but no SR200: row 17 collapses, while row 30 and CountInput8 stay
			// unless the language is English. With neither type, row 30 collapses and CountInput8
			// is hidden.
			if (!this.hasSr200)
			{
				this.CountInput1.Visibility = Visibility.Hidden;
				this.CountInput2.Visibility = Visibility.Hidden;
				this.CountInput7.Visibility = Visibility.Hidden;
				if (this.hasSr200A)
				{
					this.GridTwo.RowDefinitions[17].Height = value;
				}
				else
				{
					this.GridTwo.RowDefinitions[30].Height = value;
					this.CountInput8.Visibility = Visibility.Hidden;
				}
			}
			// English collapses row 30 and rows 25 to 28 and hides their inputs, overriding the
			// SR200 result above.
			bool flag5 = DesignState.GetLanguage() == DesignState.Language.English;
			if (flag5)
			{
				this.GridTwo.RowDefinitions[30].Height = value;
				this.CountInput8.Visibility = Visibility.Hidden;
				this.GridTwo.RowDefinitions[25].Height = value;
				this.GridTwo.RowDefinitions[26].Height = value;
				this.GridTwo.RowDefinitions[27].Height = value;
				this.GridTwo.RowDefinitions[28].Height = value;
				this.CountInput3.Visibility = Visibility.Hidden;
				this.CountInput4.Visibility = Visibility.Hidden;
				this.CountInput5.Visibility = Visibility.Hidden;
				this.CountInput6.Visibility = Visibility.Hidden;
			}
			else
			{
				this.GridTwo.RowDefinitions[25].Height = value2;
				this.GridTwo.RowDefinitions[26].Height = value2;
				this.GridTwo.RowDefinitions[27].Height = value2;
				this.GridTwo.RowDefinitions[28].Height = value2;
				if (!this.hasSr200)
				{
					this.CountInput3.Visibility = Visibility.Hidden;
					this.CountInput4.Visibility = Visibility.Hidden;
					this.CountInput5.Visibility = Visibility.Hidden;
					this.CountInput6.Visibility = Visibility.Hidden;
				}
			}
			// Rows 32, 37, 38 and 42 follow hasOtherArea. Rows 33 and 35 follow hasSr100. Rows 34,
			// 36 and 39 to 41 follow hasNonSr100.
			value2 = (this.hasOtherArea ? new GridLength(25.0) : value);
			this.GridTwo.RowDefinitions[32].Height = value2;
			this.GridTwo.RowDefinitions[33].Height = (this.hasSr100 ? new GridLength(25.0) : value);
			this.GridTwo.RowDefinitions[34].Height = (this.hasNonSr100 ? new GridLength(25.0) : value);
			this.GridTwo.RowDefinitions[35].Height = (this.hasSr100 ? new GridLength(25.0) : value);
			this.GridTwo.RowDefinitions[36].Height = (this.hasNonSr100 ? new GridLength(25.0) : value);
			this.GridTwo.RowDefinitions[37].Height = value2;
			this.GridTwo.RowDefinitions[38].Height = value2;
			this.GridTwo.RowDefinitions[39].Height = (this.hasNonSr100 ? new GridLength(25.0) : value);
			this.GridTwo.RowDefinitions[40].Height = (this.hasNonSr100 ? new GridLength(25.0) : value);
			this.GridTwo.RowDefinitions[41].Height = (this.hasNonSr100 ? new GridLength(25.0) : value);
			this.GridTwo.RowDefinitions[42].Height = value2;
			bool flag6 = !this.hasSr100;
			if (flag6)
			{
				this.CountInput9.Visibility = Visibility.Hidden;
			}
			bool flag7 = !this.hasNonSr100;
			if (flag7)
			{
				this.CountInput10.Visibility = Visibility.Hidden;
				this.IntegerInputTwentyThree.Visibility = Visibility.Hidden;
				this.IntegerInputTwentyFour.Visibility = Visibility.Hidden;
				this.IntegerInputTwentyFive.Visibility = Visibility.Hidden;
			}
			bool flag8 = !this.hasOtherArea;
			if (flag8)
			{
				this.IntegerInputTwentyOne.Visibility = Visibility.Hidden;
				this.IntegerInputTwentyTwo.Visibility = Visibility.Hidden;
				this.IntegerInputTwentySix.Visibility = Visibility.Hidden;
			}
		}
		
		/// <summary>
		/// The bool result is discarded. Any exception is shown in full, including its stack trace.
		/// </summary>
		private void OnSaveClick(object sender, RoutedEventArgs e)
		{
			try
			{
				this.SaveSettings();
			}
			catch (Exception ex)
			{
				System.Windows.MessageBox.Show(ex.ToString());
			}
		}

		
		/// <summary>
		/// Writes every input into measurements as a double, overwriting existing keys and adding
		/// missing ones. Empty inputs become 0. Inputs that LoadSettings clears are written under
		/// keys that LoadSettings does not read. Returns true only when TryApplyTotalPrice
		/// succeeds. Otherwise it shows a modal message first and returns false.
		/// </summary>
		private bool SaveSettings()
		{
			bool flag = true;
			bool flag2 = false;
			this.measurements[StringResolver.Resolve(1491300011)] = (double)Convert.ToInt64(this.CountInput1.Value);
			this.measurements[StringResolver.Resolve(1491300308)] = (double)Convert.ToInt64(this.CountInput2.Value);
			this.measurements[StringResolver.Resolve(1491300296)] = (double)Convert.ToInt64(this.CountInput3.Value);
			this.measurements[StringResolver.Resolve(1491300348)] = (double)Convert.ToInt64(this.CountInput4.Value);
			this.measurements[StringResolver.Resolve(1491300336)] = (double)Convert.ToInt64(this.CountInput5.Value);
			this.measurements[StringResolver.Resolve(1491300185)] = (double)Convert.ToInt64(this.CountInput6.Value);
			this.measurements[StringResolver.Resolve(1491300063)] = (double)Convert.ToInt64(this.CountInput7.Value);
			this.measurements[StringResolver.Resolve(1491300051)] = (double)Convert.ToInt64(this.CountInput8.Value);
			this.measurements[StringResolver.Resolve(1491299859)] = (double)Convert.ToInt64(this.IntegerInputOne.Value);
			this.measurements[StringResolver.Resolve(1491300232)] = (double)Convert.ToInt64(this.IntegerInputTwo.Value);
			this.measurements[StringResolver.Resolve(1491300287)] = (double)Convert.ToInt64(this.IntegerInputThree.Value);
			this.measurements[StringResolver.Resolve(1491300274)] = (double)Convert.ToInt64(this.IntegerInputFour.Value);
			this.measurements[StringResolver.Resolve(1491300257)] = (double)Convert.ToInt64(this.IntegerInputFive.Value);
			this.measurements[StringResolver.Resolve(1491300173)] = (double)Convert.ToInt64(this.IntegerInputSix.Value);
			this.measurements[StringResolver.Resolve(1491299846)] = (double)Convert.ToInt64(this.IntegerInputTen.Value);
			this.measurements[StringResolver.Resolve(1491299881)] = (double)Convert.ToInt64(this.CountInput9.Value);
			this.measurements[StringResolver.Resolve(1491299920)] = (double)Convert.ToInt64(this.CountInput10.Value);
			this.measurements[StringResolver.Resolve(1491300324)] = (double)Convert.ToInt64(this.IntegerInputTwentyThree.Value);
			this.measurements[StringResolver.Resolve(1491300119)] = (double)Convert.ToInt64(this.IntegerInputTwentyFour.Value);
			this.measurements[StringResolver.Resolve(1491300102)] = (double)Convert.ToInt64(this.IntegerInputTwentyFive.Value);
			this.measurements[StringResolver.Resolve(1491299962)] = (double)Convert.ToInt64(this.IntegerInputTwentyOne.Value);
			this.measurements[StringResolver.Resolve(1491299950)] = (double)Convert.ToInt64(this.IntegerInputTwentyTwo.Value);
			this.measurements[StringResolver.Resolve(1491299938)] = (double)Convert.ToInt64(this.IntegerInputTwentySix.Value);
			this.measurements[StringResolver.Resolve(1491300145)] = (double)Convert.ToInt64(this.IntegerInputSeven.Value);
			this.measurements[StringResolver.Resolve(1491300133)] = (double)Convert.ToInt64(this.IntegerInputEight.Value);
			this.measurements[StringResolver.Resolve(1491299893)] = (double)Convert.ToInt64(this.IntegerInputNine.Value);
			AntennaLayoutPlanner planner = new AntennaLayoutPlanner(this.DesignCanvas);
			planner.SetUseProjectSettings(this.gridVisible);
			// Only a checked box counts, so both false and an indeterminate null turn the
			// alternative settings off.
			planner.SetUseAltSettings(this.ConfirmCheckBox.IsChecked == new bool?(flag));
			// LabelOne.Text is parsed with Convert.ToInt32(string): null gives 0, and non-numeric
			// text throws FormatException to the caller's catch. LabelTwelve is refreshed from the
			// dictionary after the call succeeds.
			bool flag3 = planner.TryApplyTotalPrice(this.measurements, Convert.ToInt32(this.LabelOne.Text));
			bool result;
			if (flag3)
			{
				bool flag4 = DesignState.GetLanguage() == DesignState.Language.English;
				if (flag4)
				{
					this.LabelTwelve.Text = this.measurements[StringResolver.Resolve(1491300246)].ToString(StringResolver.Resolve(1491302854));
				}
				else
				{
					this.LabelTwelve.Text = this.measurements[StringResolver.Resolve(1491300246)].ToString(StringResolver.Resolve(1491302905));
				}
				result = flag;
			}
			else
			{
				// The dialog is modal and owned by this window. The caller sees false only after
				// the user closes it.
				new TextViewerWindow(DesignState.LookupResource(StringResolver.Resolve(1491303046)))
				{
					Owner = this
				}.ShowDialog();
				result = flag2;
			}
			return result;
		}
		
		/// <summary>
		/// Disables the button so a second print cannot start while this one runs. It is enabled
		/// again at the end, after the catch, on every path.
		/// </summary>
		private void OnPrintClick(object sender, RoutedEventArgs e)
		{
			this.ButtonEight.IsEnabled = false;
			try
			{
				// The folder lives in the current working directory. It is deleted recursively and
				// recreated on each print, so files left from earlier runs are removed. If the
				// delete fails, for example on a locked file, the outer catch reports it and
				// nothing prints.
				string text = System.IO.Path.Combine(Environment.CurrentDirectory, StringResolver.Resolve(1491303095));
				bool flag = Directory.Exists(text);
				if (flag)
				{
					Directory.Delete(text, true);
				}
				Directory.CreateDirectory(text);
				File.SetAttributes(text, FileAttributes.Hidden);
				// Runs after the folder setup, so a failed save still leaves an empty hidden
				// folder.
				bool flag2 = !this.SaveSettings();
				if (flag2)
				{
					this.ButtonEight.IsEnabled = true;
				}
				else
				{
					// flag3 is true only when the message dialog returns true, and it decides
					// whether the preview section is added. The print dialog opens whatever the
					// answer.
					bool flag3 = new MessageDialog(DesignState.LookupResource(StringResolver.Resolve(1491303081)))
					{
						Owner = this,
						Width = 230.0
					}.ShowDialog() == new bool?(true);
					PrintDialog printDialog = new PrintDialog();
					bool? flag4 = printDialog.ShowDialog();
					bool flag5 = flag4 == new bool?(true);
					if (flag5)
					{
						// The fixed column widths add up to 10+30+400+150+80+10+30 = 710, so the
						// star column gets the remaining 40 of the grid's 750.
						Grid grid = new Grid
						{
							Width = 750.0
						};
						grid.ColumnDefinitions.Add(new ColumnDefinition
						{
							Width = new GridLength(10.0)
						});
						grid.ColumnDefinitions.Add(new ColumnDefinition
						{
							Width = new GridLength(30.0)
						});
						grid.ColumnDefinitions.Add(new ColumnDefinition
						{
							Width = new GridLength(400.0)
						});
						grid.ColumnDefinitions.Add(new ColumnDefinition
						{
							Width = new GridLength(150.0)
						});
						grid.ColumnDefinitions.Add(new ColumnDefinition
						{
							Width = new GridLength(80.0)
						});
						grid.ColumnDefinitions.Add(new ColumnDefinition
						{
							Width = new GridLength(10.0)
						});
						grid.ColumnDefinitions.Add(new ColumnDefinition());
						grid.ColumnDefinitions.Add(new ColumnDefinition
						{
							Width = new GridLength(30.0)
						});
						this.BuildFormRows(grid);
						bool flag6 = flag3;
						if (flag6)
						{
							this.BuildPreviewSection(grid);
						}
						// The grid sits in no visual tree, so it must be measured and arranged
						// before it is written. Otherwise it would have no layout.
						Size size = new Size(printDialog.PrintableAreaWidth, printDialog.PrintableAreaHeight);
						grid.Measure(size);
						grid.Arrange(new Rect(new Point(0.0, 0.0), size));
						// Random.Next is non-negative, so the name is a plain number plus the
						// resolved suffix. The folder was just emptied, so only files from this
						// run can share it.
						string text2 = System.IO.Path.Combine(text, new Random().Next().ToString() + StringResolver.Resolve(1491303134));
						// The transform is removed while the grid is written and restored
						// afterwards.
						Transform layoutTransform = grid.LayoutTransform;
						grid.LayoutTransform = null;
						// The document and then the package must be closed so the file is complete
						// before it is reopened read-only below.
						Package package = Package.Open(text2, FileMode.Create);
						File.SetAttributes(text2, FileAttributes.Hidden);
						XpsDocument xpsDocument = new XpsDocument(package);
						XpsDocument.CreateXpsDocumentWriter(xpsDocument).Write(grid);
						xpsDocument.Close();
						package.Close();
						grid.LayoutTransform = layoutTransform;
						xpsDocument = new XpsDocument(text2, FileAccess.Read);
						FixedDocumentSequence fixedDocumentSequence = xpsDocument.GetFixedDocumentSequence();
						// Printing errors are swallowed without a message. The finally block still
						// closes the document and deletes the file, and a failed delete is ignored
						// too. The hidden folder itself remains.
						try
						{
							try
							{
								printDialog.PrintDocument(fixedDocumentSequence.DocumentPaginator, string.Empty);
							}
							catch
							{
							}
						}
						finally
						{
							xpsDocument.Close();
							bool flag7 = File.Exists(text2);
							if (flag7)
							{
								try
								{
									File.Delete(text2);
								}
								catch
								{
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Unlike OnSaveClick, only the message is shown here, not the stack trace.
				System.Windows.MessageBox.Show(ex.Message);
			}
			// Reached after success, after a failed save and after a caught exception, so the
			// button never stays disabled.
			this.ButtonEight.IsEnabled = true;
		}
		
    }
}
