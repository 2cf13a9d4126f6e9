/*
 * Edits a set of numeric limits, two wave-file names, a reduce-mode flag and a language choice,
 * and stores them in the application settings. Window_Loaded fills the controls from either the
 * Prj* settings or the App* settings, depending on the unsaved-changes flag, and then snapshots
 * every control value into the saved* fields. HasParameterChanges compares that snapshot with the
 * live controls, so SaveButton_Click can close without writing anything when nothing was edited. A
 * save writes each value twice, to App* and Prj* keys, then calls Settings.Save. Several keys are
 * split by the current design language, so English and Chinese sessions keep separate values for
 * them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using AntennaLayout;
using EasyWxDesign;
using Microsoft.Win32;

namespace AntennaLayout {
	public sealed partial class ParameterSettingsWindow : System.Windows.Window {
		/// <summary>
		/// Snapshot of the numeric inputs taken at the end of Window_Loaded; null means the input
		/// was empty when the window opened, and the lifted != in HasParameterChanges treats null
		/// against null as unchanged but null against a number as changed.
		/// </summary>
		private System.Nullable<double> savedPtxLow, savedPtxMiddle, savedPtxHigh, savedPtxMax,
				savedPtxMinusTwo, savedPtxMinusOne, savedPtxZero, savedPtxOne, savedPtxTwo,
				savedDlimLow, savedDlimMiddle, savedDlimHigh, savedDlimMax, savedDlimMinusTwo,
				savedDlimMinusOne, savedDlimZero, savedDlimOne, savedDlimTwo, savedRlim2,
				savedRlim1, savedRl1_2, savedRl2_2, savedRl3_2, savedRl1_1, savedRl2_1,
				savedRl3_1, savedSlim2, savedSlim1;
		/// <summary>
		/// Snapshot of the two wave-file text boxes; compared with string !=, so the comparison is
		/// ordinal and case-sensitive.
		/// </summary>
		private string savedManual1, savedManual2;
		private bool savedReduceMode;
		/// <summary>
		/// Snapshot of the language combo box index, where 1 is English and any other index is
		/// treated as Chinese when saving.
		/// </summary>
		private System.Nullable<int> savedLanguageIndex;
		/// <summary>
		/// Set from outside through SetUnsavedChanges and read only in Window_Loaded, so the caller
		/// must set it before the window loads for it to pick the Prj* settings instead of the App*
		/// settings.
		/// </summary>
		private bool unsavedChanges;
		public ParameterSettingsWindow() {
			this.InitializeComponent();
		}
		public bool HasUnsavedChanges() {
			return this.unsavedChanges;
		}
		/// <summary>
		/// Has an effect only if called before Window_Loaded runs; changing it later does not
		/// reload the controls.
		/// </summary>
		public void SetUnsavedChanges(bool value) {
			this.unsavedChanges = value;
		}
		/// <summary>
		/// Returns true at the first control whose value differs from its Window_Loaded snapshot,
		/// checking each field in order, and returns false only when every value matches. Moving a
		/// value away and back to its original counts as unchanged.
		/// </summary>
		private bool HasParameterChanges() {
			if (this.savedPtxLow != this.PtxLowInput.Value) {
				return true;
			}

			if (this.savedPtxMiddle != this.PtxMiddleInput.Value) {
				return true;
			}

			if (this.savedPtxHigh != this.PtxHighInput.Value) {
				return true;
			}

			if (this.savedPtxMax != this.PtxMaxInput.Value) {
				return true;
			}

			if (this.savedPtxMinusTwo != this.PtxMinusTwoInput.Value) {
				return true;
			}

			if (this.savedPtxMinusOne != this.PtxMinusOneInput.Value) {
				return true;
			}

			if (this.savedPtxZero != this.PtxZeroInput.Value) {
				return true;
			}

			if (this.savedPtxOne != this.PtxOneInput.Value) {
				return true;
			}

			if (this.savedPtxTwo != this.PtxTwoInput.Value) {
				return true;
			}

			if (this.savedDlimLow != this.DlimLowInput.Value) {
				return true;
			}

			if (this.savedDlimMiddle != this.DlimMiddleInput.Value) {
				return true;
			}

			if (this.savedDlimHigh != this.DlimHighInput.Value) {
				return true;
			}

			if (this.savedDlimMax != this.DlimMaxInput.Value) {
				return true;
			}

			if (this.savedDlimMinusTwo != this.DlimMinusTwoInput.Value) {
				return true;
			}

			if (this.savedDlimMinusOne != this.DlimMinusOneInput.Value) {
				return true;
			}

			if (this.savedDlimZero != this.DlimZeroInput.Value) {
				return true;
			}

			if (this.savedDlimOne != this.DlimOneInput.Value) {
				return true;
			}

			if (this.savedDlimTwo != this.DlimTwoInput.Value) {
				return true;
			}

			if (this.savedRlim2 != this.Rlim2Input.Value) {
				return true;
			}

			if (this.savedRlim1 != this.Rlim1Input.Value) {
				return true;
			}

			if (this.savedRl1_2 != this.Rl1_2Input.Value) {
				return true;
			}

			if (this.savedRl2_2 != this.Rl2_2Input.Value) {
				return true;
			}

			if (this.savedRl3_2 != this.Rl3_2Input.Value) {
				return true;
			}

			if (this.savedRl1_1 != this.Rl1_1Input.Value) {
				return true;
			}

			if (this.savedRl2_1 != this.Rl2_1Input.Value) {
				return true;
			}

			if (this.savedRl3_1 != this.Rl3_1Input.Value) {
				return true;
			}

			// The Slim inputs hold int? while their snapshots are double?, so each value is
			// widened here before the compare; an empty input stays null rather than becoming 0,
			// so an input that was empty at load and is still empty counts as unchanged.
			System.Nullable<int> slimValue = this.Slim2Input.Value;
			System.Nullable<double> empty, converted;
			if (slimValue == null) {
				empty = null;
				converted = empty;
			} else {
				converted = new System.Nullable<double>((double)slimValue);
			}

			if (this.savedSlim2 != converted) {
				return true;
			}

			slimValue = this.Slim1Input.Value;
			if (slimValue == null) {
				empty = null;
				converted = empty;
			} else {
				converted = new System.Nullable<double>((double)slimValue);
			}

			if (this.savedSlim1 != converted) {
				return true;
			}

			// Both a null and an empty string differ from each other here, so clearing a box that
			// loaded as null still reports a change only if the control turns null into an empty
			// string.
			if (this.savedManual1 != this.Manual1TextBox.Text) {
				return true;
			}

			if (this.savedManual2 != this.Manual2TextBox.Text) {
				return true;
			}

			if (this.savedReduceMode != this.ReduceModeBox.IsChecked) {
				return true;
			}

			if (this.savedLanguageIndex != this.LanguageComboBox.SelectedIndex) {
				return true;
			}

			return false;
		}

		/// <summary>
		/// Handles the save button; it writes the settings only when a value changed and the user
		/// confirms the follow-up dialog. Setting DialogResult closes the window when it was opened
		/// with ShowDialog.
		/// </summary>
		private void SaveButton_Click(object sender, System.Windows.RoutedEventArgs e) {
			bool accepted = true;
			try {
				// With no edits nothing is written and the dialog result is false, the same as
				// cancelling, so the caller cannot tell an unchanged save from a cancel by the
				// result alone.
				if (!this.HasParameterChanges()) {
					base.DialogResult = new bool?(false);
					return;
				}

				// The confirmation dialog's text comes from DesignState.LookupResource, so the
				// shown wording depends on that lookup and not on this literal alone.
				MessageDialog dialog = new MessageDialog(DesignState.LookupResource("正在保存参数...While saving paarmeters..."));
				dialog.Width = 400d;
				// The owner is whatever DesignState.GetSelectedItem returns, cast to Window; if
				// that object is not a Window the cast throws and the catch below shows the
				// exception text.
				dialog.Owner = (Window)DesignState.GetSelectedItem();
				System.Nullable<bool> result = dialog.ShowDialog();
				// The pair of tests is true only when the dialog returned true; both false and
				// null (closed without a result) take the else branch.
				if (
					result.GetValueOrDefault() == accepted &
					result.HasValue
				) {
					// These six limits keep separate App* keys per language: in English they go to
					// the *EN keys, otherwise to the plain keys, and the other language's values
					// are left untouched.
					if (DesignState.GetLanguage() == DesignState.Language.English) {
						EasyWxDesign.Properties.Settings.Default.AppPtxLowEN = System
						    .Convert.ToDouble(this.PtxLowInput.Value);
						EasyWxDesign.Properties.Settings.Default.AppPtxMiddleEN = System
						    .Convert.ToDouble(this.PtxMiddleInput.Value);
						EasyWxDesign.Properties.Settings.Default.AppDlimLowEN = System
						    .Convert.ToDouble(this.DlimLowInput.Value);
						EasyWxDesign.Properties.Settings.Default.AppDlimMiddleEN = System
						    .Convert.ToDouble(this.DlimMiddleInput.Value);
						EasyWxDesign.Properties.Settings.Default.AppDlimHighEN = System
						    .Convert.ToDouble(this.DlimHighInput.Value);
						EasyWxDesign.Properties.Settings.Default.AppDlimMaxEN = System
						    .Convert.ToDouble(this.DlimMaxInput.Value);
					} else {
						EasyWxDesign.Properties.Settings.Default.AppPtxLow = System.Convert
						    .ToDouble(this.PtxLowInput.Value);
						EasyWxDesign.Properties.Settings.Default.AppPtxMiddle = System
						    .Convert.ToDouble(this.PtxMiddleInput.Value);
						EasyWxDesign.Properties.Settings.Default.AppDlimLow = System.Convert
						    .ToDouble(this.DlimLowInput.Value);
						EasyWxDesign.Properties.Settings.Default.AppDlimMiddle = System
						    .Convert.ToDouble(this.DlimMiddleInput.Value);
						EasyWxDesign.Properties.Settings.Default.AppDlimHigh = System.Convert
						    .ToDouble(this.DlimHighInput.Value);
						EasyWxDesign.Properties.Settings.Default.AppDlimMax = System.Convert
						    .ToDouble(this.DlimMaxInput.Value);
					}
					// The remaining App* limits are shared by both languages.
					EasyWxDesign.Properties.Settings.Default.AppPtxHigh = System.Convert
					    .ToDouble(this.PtxHighInput.Value);
					EasyWxDesign.Properties.Settings.Default.AppPtxMax = System.Convert
					    .ToDouble(this.PtxMaxInput.Value);
					EasyWxDesign.Properties.Settings.Default.AppPtxMinusTwo = System
					    .Convert.ToDouble(this.PtxMinusTwoInput.Value);
					EasyWxDesign.Properties.Settings.Default.AppPtxMinusOne = System
					    .Convert.ToDouble(this.PtxMinusOneInput.Value);
					EasyWxDesign.Properties.Settings.Default.AppPtxZero = System.Convert
					    .ToDouble(this.PtxZeroInput.Value);
					EasyWxDesign.Properties.Settings.Default.AppPtxOne = System.Convert
					    .ToDouble(this.PtxOneInput.Value);
					EasyWxDesign.Properties.Settings.Default.AppPtxTwo = System.Convert
					    .ToDouble(this.PtxTwoInput.Value);
					EasyWxDesign.Properties.Settings.Default.AppDlimMinusTwo = System
					    .Convert.ToDouble(this.DlimMinusTwoInput.Value);
					EasyWxDesign.Properties.Settings.Default.AppDlimMinusOne = System
					    .Convert.ToDouble(this.DlimMinusOneInput.Value);
					EasyWxDesign.Properties.Settings.Default.AppDlimZero = System.Convert
					    .ToDouble(this.DlimZeroInput.Value);
					EasyWxDesign.Properties.Settings.Default.AppDlimOne = System.Convert
					    .ToDouble(this.DlimOneInput.Value);
					EasyWxDesign.Properties.Settings.Default.AppDlimTwo = System.Convert
					    .ToDouble(this.DlimTwoInput.Value);
					EasyWxDesign.Properties.Settings.Default.AppRlim2 = System.Convert
					    .ToDouble(this.Rlim2Input.Value);
					EasyWxDesign.Properties.Settings.Default.AppRlim1 = System.Convert
					    .ToDouble(this.Rlim1Input.Value);
					EasyWxDesign.Properties.Settings.Default.AppRl1_2 = System.Convert
					    .ToDouble(this.Rl1_2Input.Value);
					EasyWxDesign.Properties.Settings.Default.AppRl2_2 = System.Convert
					    .ToDouble(this.Rl2_2Input.Value);
					EasyWxDesign.Properties.Settings.Default.AppRl3_2 = System.Convert
					    .ToDouble(this.Rl3_2Input.Value);
					EasyWxDesign.Properties.Settings.Default.AppRl1_1 = System.Convert
					    .ToDouble(this.Rl1_1Input.Value);
					EasyWxDesign.Properties.Settings.Default.AppRl2_1 = System.Convert
					    .ToDouble(this.Rl2_1Input.Value);
					EasyWxDesign.Properties.Settings.Default.AppRl3_1 = System.Convert
					    .ToDouble(this.Rl3_1Input.Value);
					// Slim2 is the only integer value split by language; Convert.ToInt32 turns an
					// empty input into 0.
					if (DesignState.GetLanguage() == DesignState.Language.English) {
						EasyWxDesign.Properties.Settings.Default.AppSlim2en = System
						    .Convert.ToInt32(this.Slim2Input.Value);
					} else {
						EasyWxDesign.Properties.Settings.Default.AppSlim2 = System.Convert
						    .ToInt32(this.Slim2Input.Value);
					}

					EasyWxDesign.Properties.Settings.Default.AppSlim1 = System.Convert
					    .ToInt32(this.Slim1Input.Value);
					// The plain Manual keys are always overwritten; in English the *EN keys get
					// the same text as well, so an English save also changes what a Chinese
					// session loads.
					EasyWxDesign.Properties.Settings.Default.AppManual1 = this.Manual1TextBox.Text;
					EasyWxDesign.Properties.Settings.Default.AppManual2 = this.Manual2TextBox.Text;
					if (DesignState.GetLanguage() == DesignState.Language.English) {
						EasyWxDesign.Properties.Settings.Default.AppManual1EN = this.Manual1TextBox.Text;
						EasyWxDesign.Properties.Settings.Default.AppManual2EN = this.Manual2TextBox.Text;
					}

					// Stores the check box state as returned by IsChecked; the same state is also
					// copied to PrjReduceMode below.
					EasyWxDesign.Properties.Settings.Default.AppReduceMode = this.ReduceModeBox
					    .IsChecked;
					// The Prj* keys mirror the values just written to App*, but without
					// language-specific keys except Slim2; Window_Loaded reads these back when the
					// unsaved-changes flag is set.
					EasyWxDesign.Properties.Settings.Default.PrjPtxLow = System.Convert
					    .ToDouble(this.PtxLowInput.Value);
					EasyWxDesign.Properties.Settings.Default.PrjPtxMiddle = System.Convert
					    .ToDouble(this.PtxMiddleInput.Value);
					EasyWxDesign.Properties.Settings.Default.PrjPtxHigh = System.Convert
					    .ToDouble(this.PtxHighInput.Value);
					EasyWxDesign.Properties.Settings.Default.PrjPtxMax = System.Convert
					    .ToDouble(this.PtxMaxInput.Value);
					EasyWxDesign.Properties.Settings.Default.PrjPtxMinusTwo = System
					    .Convert.ToDouble(this.PtxMinusTwoInput.Value);
					EasyWxDesign.Properties.Settings.Default.PrjPtxMinusOne = System
					    .Convert.ToDouble(this.PtxMinusOneInput.Value);
					EasyWxDesign.Properties.Settings.Default.PrjPtxZero = System.Convert
					    .ToDouble(this.PtxZeroInput.Value);
					EasyWxDesign.Properties.Settings.Default.PrjPtxOne = System.Convert
					    .ToDouble(this.PtxOneInput.Value);
					EasyWxDesign.Properties.Settings.Default.PrjPtxTwo = System.Convert
					    .ToDouble(this.PtxTwoInput.Value);
					EasyWxDesign.Properties.Settings.Default.PrjDlimLow = System.Convert
					    .ToDouble(this.DlimLowInput.Value);
					EasyWxDesign.Properties.Settings.Default.PrjDlimMiddle = System
					    .Convert.ToDouble(this.DlimMiddleInput.Value);
					EasyWxDesign.Properties.Settings.Default.PrjDlimHigh = System.Convert
					    .ToDouble(this.DlimHighInput.Value);
					EasyWxDesign.Properties.Settings.Default.PrjDlimMax = System.Convert
					    .ToDouble(this.DlimMaxInput.Value);
					EasyWxDesign.Properties.Settings.Default.PrjDlimMinusTwo = System
					    .Convert.ToDouble(this.DlimMinusTwoInput.Value);
					EasyWxDesign.Properties.Settings.Default.PrjDlimMinusOne = System
					    .Convert.ToDouble(this.DlimMinusOneInput.Value);
					EasyWxDesign.Properties.Settings.Default.PrjDlimZero = System
					    .Convert.ToDouble(this.DlimZeroInput.Value);
					EasyWxDesign.Properties.Settings.Default.PrjDlimOne = System.Convert
					    .ToDouble(this.DlimOneInput.Value);
					EasyWxDesign.Properties.Settings.Default.PrjDlimTwo = System.Convert
					    .ToDouble(this.DlimTwoInput.Value);
					EasyWxDesign.Properties.Settings.Default.PrjRlim2 = System.Convert
					    .ToDouble(this.Rlim2Input.Value);
					EasyWxDesign.Properties.Settings.Default.PrjRlim1 = System.Convert
					    .ToDouble(this.Rlim1Input.Value);
					EasyWxDesign.Properties.Settings.Default.PrjRl1_2 = System.Convert
					    .ToDouble(this.Rl1_2Input.Value);
					EasyWxDesign.Properties.Settings.Default.PrjRl2_2 = System.Convert
					    .ToDouble(this.Rl2_2Input.Value);
					EasyWxDesign.Properties.Settings.Default.PrjRl3_2 = System.Convert
					    .ToDouble(this.Rl3_2Input.Value);
					EasyWxDesign.Properties.Settings.Default.PrjRl1_1 = System.Convert
					    .ToDouble(this.Rl1_1Input.Value);
					EasyWxDesign.Properties.Settings.Default.PrjRl2_1 = System.Convert
					    .ToDouble(this.Rl2_1Input.Value);
					EasyWxDesign.Properties.Settings.Default.PrjRl3_1 = System.Convert
					    .ToDouble(this.Rl3_1Input.Value);
					// Slim2 again goes to a language-specific Prj key, matching the App* branch
					// above and the Prj* branch in Window_Loaded.
					if (DesignState.GetLanguage() == DesignState.Language.English) {
						EasyWxDesign.Properties.Settings.Default.PrjSlim2en = System
						    .Convert.ToInt32(this.Slim2Input.Value);
					} else {
						EasyWxDesign.Properties.Settings.Default.PrjSlim2 = System.Convert
						    .ToInt32(this.Slim2Input.Value);
					}

					EasyWxDesign.Properties.Settings.Default.PrjSlim1 = System.Convert
					    .ToInt32(this.Slim1Input.Value);
					EasyWxDesign.Properties.Settings.Default.PrjManual1 = this.Manual1TextBox.Text;
					EasyWxDesign.Properties.Settings.Default.PrjManual2 = this.Manual2TextBox.Text;
					EasyWxDesign.Properties.Settings.Default.PrjReduceMode = this.ReduceModeBox
					    .IsChecked;
					// Index 1 maps to "EN"; index 0 and any other index, including -1 for no
					// selection, map to "CN".
					if (this.LanguageComboBox.SelectedIndex == 1) {
						EasyWxDesign.Properties.Settings.Default.Language = "EN";
					} else {
						EasyWxDesign.Properties.Settings.Default.Language = "CN";
					}

					// Nothing reaches disk until this call; if any assignment above throws, the
					// values already assigned stay in memory but are not saved, and the window
					// stays open with the error shown.
					EasyWxDesign.Properties.Settings.Default.Save();
					base.DialogResult = new bool?(true);
				} else {
					// The user declined the confirmation dialog, so none of the settings above
					// were assigned.
					base.DialogResult = new bool?(false);
				}
			} catch (Exception e1) {
				// Errors are only reported; DialogResult is not set here, so the window stays open
				// and the user can retry or cancel.
				MessageBox.Show(e1.ToString());
			}
		}

		/// <summary>
		/// Closes without writing anything; edits made in the controls are discarded.
		/// </summary>
		private void CancelButton_Click(object sender, System.Windows.RoutedEventArgs e) {
			base.DialogResult = new bool?(false);
		}

		/// <summary>
		/// Only refills the controls from the Default* settings; nothing is written until the user
		/// saves, and HasParameterChanges will then see the restored values as changes wherever
		/// they differ from the snapshot.
		/// </summary>
		private void RestoreDefaultsButton_Click(object sender, System.Windows.RoutedEventArgs e) {
			try {
				// The same six limits and Slim2 that are language-specific in the App* keys take
				// their defaults from the *EN keys in English and the plain keys otherwise.
				if (DesignState.GetLanguage() == DesignState.Language.English) {
					this.PtxLowInput.Value = EasyWxDesign.Properties.Settings.Default
					    .DefaultPtxLowEN;
					this.PtxMiddleInput.Value = EasyWxDesign.Properties.Settings.Default
					    .DefaultPtxMiddleEN;
					this.DlimLowInput.Value = EasyWxDesign.Properties.Settings.Default
					    .DefaultDlimLowEN;
					this.DlimMiddleInput.Value = EasyWxDesign.Properties.Settings.Default
					    .DefaultDlimMiddleEN;
					this.DlimHighInput.Value = EasyWxDesign.Properties.Settings.Default
					    .DefaultDlimHighEN;
					this.DlimMaxInput.Value = EasyWxDesign.Properties.Settings.Default
					    .DefaultDlimMaxEN;
					this.Slim2Input.Value = EasyWxDesign.Properties.Settings.Default.DefaultSlim2EN;
				} else {
					this.PtxLowInput.Value = EasyWxDesign.Properties.Settings.Default.DefaultPtxLow;
					this.PtxMiddleInput.Value = EasyWxDesign.Properties.Settings.Default
					    .DefaultPtxMiddle;
					this.DlimLowInput.Value = EasyWxDesign.Properties.Settings.Default
					    .DefaultDlimLow;
					this.DlimMiddleInput.Value = EasyWxDesign.Properties.Settings.Default
					    .DefaultDlimMiddle;
					this.DlimHighInput.Value = EasyWxDesign.Properties.Settings.Default
					    .DefaultDlimHigh;
					this.DlimMaxInput.Value = EasyWxDesign.Properties.Settings.Default
					    .DefaultDlimMax;
					this.Slim2Input.Value = EasyWxDesign.Properties.Settings.Default.DefaultSlim2;
				}

				// The rest of the defaults are shared by both languages.
				this.PtxHighInput.Value = EasyWxDesign.Properties.Settings.Default.DefaultPtxHigh;
				this.PtxMaxInput.Value = EasyWxDesign.Properties.Settings.Default.DefaultPtxMax;
				this.PtxMinusTwoInput.Value = EasyWxDesign.Properties.Settings.Default.DefaultPtxMinusTwo;
				this.PtxMinusOneInput.Value = EasyWxDesign.Properties.Settings.Default
				    .DefaultPtxMinusOne;
				this.PtxZeroInput.Value = EasyWxDesign.Properties.Settings.Default.DefaultPtxZero;
				this.PtxOneInput.Value = EasyWxDesign.Properties.Settings.Default.DefaultPtxOne;
				this.PtxTwoInput.Value = EasyWxDesign.Properties.Settings.Default.DefaultPtxTwo;
				this.DlimMinusTwoInput.Value = EasyWxDesign.Properties.Settings.Default
				    .DefaultDlimMinusTwo;
				this.DlimMinusOneInput.Value = EasyWxDesign.Properties.Settings.Default
				    .DefaultDlimMinusOne;
				this.DlimZeroInput.Value = EasyWxDesign.Properties.Settings.Default.DefaultDlimZero;
				this.DlimOneInput.Value = EasyWxDesign.Properties.Settings.Default.DefaultDlimOne;
				this.DlimTwoInput.Value = EasyWxDesign.Properties.Settings.Default.DefaultDlimTwo;
				this.Rlim2Input.Value = EasyWxDesign.Properties.Settings.Default.DefaultRlim2;
				this.Rlim1Input.Value = EasyWxDesign.Properties.Settings.Default.DefaultRlim1;
				this.Rl1_2Input.Value = EasyWxDesign.Properties.Settings.Default.DefaultRl1_2;
				this.Rl2_2Input.Value = EasyWxDesign.Properties.Settings.Default.DefaultRl2_2;
				this.Rl3_2Input.Value = EasyWxDesign.Properties.Settings.Default.DefaultRl3_2;
				this.Rl1_1Input.Value = EasyWxDesign.Properties.Settings.Default.DefaultRl1_1;
				this.Rl2_1Input.Value = EasyWxDesign.Properties.Settings.Default.DefaultRl2_1;
				this.Rl3_1Input.Value = EasyWxDesign.Properties.Settings.Default.DefaultRl3_1;
				this.Slim1Input.Value = EasyWxDesign.Properties.Settings.Default.DefaultSlim1;
				// The plain defaults are assigned first and, in English, immediately replaced by
				// the *EN defaults below, so English shows only the EN file names.
				this.Manual1TextBox.Text = EasyWxDesign.Properties.Settings.Default.DefaultManual1;
				this.Manual2TextBox.Text = EasyWxDesign.Properties.Settings.Default.DefaultManual2;
				if (DesignState.GetLanguage() == DesignState.Language.English) {
					this.Manual1TextBox.Text = EasyWxDesign.Properties.Settings.Default
					    .DefaultManual1EN;
					this.Manual2TextBox.Text = EasyWxDesign.Properties.Settings.Default
					    .DefaultManual2EN;
				}

				// The language combo box is not reset, so restoring defaults keeps the current
				// language choice.
				this.ReduceModeBox.IsChecked = EasyWxDesign.Properties.Settings.Default
				    .DefaultReduceMode;
			} catch (Exception e1) {
				MessageBox.Show(e1.ToString());
			}
		}


		/// <summary>
		/// Both browse buttons share BrowseWaveFile and differ only in which text box receives the
		/// chosen name.
		/// </summary>
		private void Manual1BrowseButton_Click(object sender, System.Windows.RoutedEventArgs e) {
			this.BrowseWaveFile(this.Manual1TextBox);
		}



		private void Manual2BrowseButton_Click(object sender, System.Windows.RoutedEventArgs e) {
			this.BrowseWaveFile(this.Manual2TextBox);
		}




		/// <summary>
		/// Lets the user pick a .wav file, copies it into DesignState.StartupPath and puts only its
		/// file name into target. For example, picking C:\sounds\beep.wav with a StartupPath of
		/// D:\app\ copies the file to D:\app\beep.wav and sets target.Text to "beep.wav".
		/// </summary>
		private void BrowseWaveFile(TextBox target) {
			bool accepted = true;
			try {
				OpenFileDialog dialog = new OpenFileDialog();
				// The filter label is the text before the bar and the pattern after it; only files
				// ending in .wav are listed.
				dialog.Filter = "wav文件|*.wav";
				System.Nullable<bool> result = dialog.ShowDialog();
				// Continues only when the dialog returned true; cancelling leaves the text box as
				// it was.
				if (
					result.GetValueOrDefault() == accepted &
					result.HasValue
				) {
					// A file that vanished between selection and this check is ignored without a
					// message.
					if (string.IsNullOrEmpty(dialog.FileName) || !File.Exists(dialog.FileName)) {
						return;
					}

					// The folder is created on demand so the copy below has a destination.
					if (!Directory.Exists(DesignState.StartupPath)) {
						Directory.CreateDirectory(DesignState.StartupPath);
					}

					string sourcePath = dialog.FileName;
					// The path is built by plain concatenation, so StartupPath must already end
					// with a directory separator for the file to land inside that folder.
					string targetPath = DesignState.StartupPath + dialog.SafeFileName;
					// The ordinal, case-sensitive compare skips the copy when the chosen file
					// already sits in StartupPath, since copying a file onto itself would fail;
					// paths differing only in letter case still count as different and go on to
					// the copy.
					if (String.Compare(sourcePath, targetPath, false) != 0) {
						// Overwrite is true, so an existing file with the same name in StartupPath
						// is replaced.
						File.Copy(dialog.FileName, DesignState.StartupPath + dialog.SafeFileName, true);
					}

					// Only the bare name is kept, so the setting holds a file name that is
					// resolved relative to StartupPath rather than the original location.
					target.Text = dialog.SafeFileName;
				}
			} catch (Exception e1) {
				MessageBox.Show(e1.ToString());
			}
		}

		/// <summary>
		/// Fills every control from the settings and then records the snapshot that
		/// HasParameterChanges compares against; the snapshot must come after the controls are
		/// filled, or every loaded value would count as a change.
		/// </summary>
		private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e) {
			try {
				// With unsaved changes flagged, the Prj* keys are loaded; these carry a single set
				// of limits and file names regardless of language, apart from Slim2.
				if (this.HasUnsavedChanges()) {
					this.PtxLowInput.Value = EasyWxDesign.Properties.Settings.Default.PrjPtxLow;
					this.PtxMiddleInput.Value = EasyWxDesign.Properties.Settings.Default.PrjPtxMiddle;
					this.PtxHighInput.Value = EasyWxDesign.Properties.Settings.Default.PrjPtxHigh;
					this.PtxMaxInput.Value = EasyWxDesign.Properties.Settings.Default.PrjPtxMax;
					this.PtxMinusTwoInput.Value = EasyWxDesign.Properties.Settings.Default
					    .PrjPtxMinusTwo;
					this.PtxMinusOneInput.Value = EasyWxDesign.Properties.Settings.Default
					    .PrjPtxMinusOne;
					this.PtxZeroInput.Value = EasyWxDesign.Properties.Settings.Default.PrjPtxZero;
					this.PtxOneInput.Value = EasyWxDesign.Properties.Settings.Default.PrjPtxOne;
					this.PtxTwoInput.Value = EasyWxDesign.Properties.Settings.Default.PrjPtxTwo;
					this.DlimLowInput.Value = EasyWxDesign.Properties.Settings.Default.PrjDlimLow;
					this.DlimMiddleInput.Value = EasyWxDesign.Properties.Settings.Default
					    .PrjDlimMiddle;
					this.DlimHighInput.Value = EasyWxDesign.Properties.Settings.Default.PrjDlimHigh;
					this.DlimMaxInput.Value = EasyWxDesign.Properties.Settings.Default.PrjDlimMax;
					this.DlimMinusTwoInput.Value = EasyWxDesign.Properties.Settings.Default
					    .PrjDlimMinusTwo;
					this.DlimMinusOneInput.Value = EasyWxDesign.Properties.Settings.Default
					    .PrjDlimMinusOne;
					this.DlimZeroInput.Value = EasyWxDesign.Properties.Settings.Default.PrjDlimZero;
					this.DlimOneInput.Value = EasyWxDesign.Properties.Settings.Default.PrjDlimOne;
					this.DlimTwoInput.Value = EasyWxDesign.Properties.Settings.Default.PrjDlimTwo;
					this.Rlim2Input.Value = EasyWxDesign.Properties.Settings.Default.PrjRlim2;
					this.Rlim1Input.Value = EasyWxDesign.Properties.Settings.Default.PrjRlim1;
					this.Rl1_2Input.Value = EasyWxDesign.Properties.Settings.Default.PrjRl1_2;
					this.Rl2_2Input.Value = EasyWxDesign.Properties.Settings.Default.PrjRl2_2;
					this.Rl3_2Input.Value = EasyWxDesign.Properties.Settings.Default.PrjRl3_2;
					this.Rl1_1Input.Value = EasyWxDesign.Properties.Settings.Default.PrjRl1_1;
					this.Rl2_1Input.Value = EasyWxDesign.Properties.Settings.Default.PrjRl2_1;
					this.Rl3_1Input.Value = EasyWxDesign.Properties.Settings.Default.PrjRl3_1;
					if (DesignState.GetLanguage() == DesignState.Language.English) {
						this.Slim2Input.Value = EasyWxDesign.Properties.Settings.Default.PrjSlim2en;
					} else {
						this.Slim2Input.Value = EasyWxDesign.Properties.Settings.Default.PrjSlim2;
					}

					this.Slim1Input.Value = EasyWxDesign.Properties.Settings.Default.PrjSlim1;
					this.Manual1TextBox.Text = EasyWxDesign.Properties.Settings.Default.PrjManual1;
					this.Manual2TextBox.Text = EasyWxDesign.Properties.Settings.Default.PrjManual2;
					this.ReduceModeBox.IsChecked = EasyWxDesign.Properties.Settings.Default
					    .PrjReduceMode;
					// The combo box follows the current design language, not the stored Language
					// setting: English selects index 1, anything else index 0.
					if (DesignState.GetLanguage() == DesignState.Language.English) {
						this.LanguageComboBox.SelectedIndex = 1;
					} else {
						this.LanguageComboBox.SelectedIndex = 0;
					}
				} else {
					// Without the flag, the App* keys are loaded, choosing the language-specific
					// variants the same way SaveButton_Click writes them.
					if (DesignState.GetLanguage() == DesignState.Language.English) {
						this.PtxLowInput.Value = EasyWxDesign.Properties.Settings.Default
						    .AppPtxLowEN;
						this.PtxMiddleInput.Value = EasyWxDesign.Properties.Settings.Default
						    .AppPtxMiddleEN;
						this.DlimLowInput.Value = EasyWxDesign.Properties.Settings.Default
						    .AppDlimLowEN;
						this.DlimMiddleInput.Value = EasyWxDesign.Properties.Settings.Default
						    .AppDlimMiddleEN;
						this.DlimHighInput.Value = EasyWxDesign.Properties.Settings.Default
						    .AppDlimHighEN;
						this.DlimMaxInput.Value = EasyWxDesign.Properties.Settings.Default
						    .AppDlimMaxEN;
					} else {
						this.PtxLowInput.Value = EasyWxDesign.Properties.Settings.Default.AppPtxLow;
						this.PtxMiddleInput.Value = EasyWxDesign.Properties.Settings.Default
						    .AppPtxMiddle;
						this.DlimLowInput.Value = EasyWxDesign.Properties.Settings.Default
						    .AppDlimLow;
						this.DlimMiddleInput.Value = EasyWxDesign.Properties.Settings.Default
						    .AppDlimMiddle;
						this.DlimHighInput.Value = EasyWxDesign.Properties.Settings.Default
						    .AppDlimHigh;
						this.DlimMaxInput.Value = EasyWxDesign.Properties.Settings.Default.AppDlimMax;
					}

					this.PtxHighInput.Value = EasyWxDesign.Properties.Settings.Default.AppPtxHigh;
					this.PtxMaxInput.Value = EasyWxDesign.Properties.Settings.Default.AppPtxMax;
					this.PtxMinusTwoInput.Value = EasyWxDesign.Properties.Settings.Default.AppPtxMinusTwo;
					this.PtxMinusOneInput.Value = EasyWxDesign.Properties.Settings.Default.AppPtxMinusOne;
					this.PtxZeroInput.Value = EasyWxDesign.Properties.Settings.Default.AppPtxZero;
					this.PtxOneInput.Value = EasyWxDesign.Properties.Settings.Default.AppPtxOne;
					this.PtxTwoInput.Value = EasyWxDesign.Properties.Settings.Default.AppPtxTwo;
					this.DlimMinusTwoInput.Value = EasyWxDesign.Properties.Settings.Default.AppDlimMinusTwo;
					this.DlimMinusOneInput.Value = EasyWxDesign.Properties.Settings.Default.AppDlimMinusOne;
					this.DlimZeroInput.Value = EasyWxDesign.Properties.Settings.Default.AppDlimZero;
					this.DlimOneInput.Value = EasyWxDesign.Properties.Settings.Default.AppDlimOne;
					this.DlimTwoInput.Value = EasyWxDesign.Properties.Settings.Default.AppDlimTwo;
					this.Rlim2Input.Value = EasyWxDesign.Properties.Settings.Default.AppRlim2;
					this.Rlim1Input.Value = EasyWxDesign.Properties.Settings.Default.AppRlim1;
					this.Rl1_2Input.Value = EasyWxDesign.Properties.Settings.Default.AppRl1_2;
					this.Rl2_2Input.Value = EasyWxDesign.Properties.Settings.Default.AppRl2_2;
					this.Rl3_2Input.Value = EasyWxDesign.Properties.Settings.Default.AppRl3_2;
					this.Rl1_1Input.Value = EasyWxDesign.Properties.Settings.Default.AppRl1_1;
					this.Rl2_1Input.Value = EasyWxDesign.Properties.Settings.Default.AppRl2_1;
					this.Rl3_1Input.Value = EasyWxDesign.Properties.Settings.Default.AppRl3_1;
					if (DesignState.GetLanguage() == DesignState.Language.English) {
						this.Slim2Input.Value = EasyWxDesign.Properties.Settings.Default.AppSlim2en;
					} else {
						this.Slim2Input.Value = EasyWxDesign.Properties.Settings.Default.AppSlim2;
					}

					this.Slim1Input.Value = EasyWxDesign.Properties.Settings.Default.AppSlim1;
					// As in RestoreDefaultsButton_Click, the plain file names are loaded first and
					// replaced by the *EN ones in English.
					this.Manual1TextBox.Text = EasyWxDesign.Properties.Settings.Default.AppManual1;
					this.Manual2TextBox.Text = EasyWxDesign.Properties.Settings.Default.AppManual2;
					if (DesignState.GetLanguage() == DesignState.Language.English) {
						this.Manual1TextBox.Text = EasyWxDesign.Properties.Settings.Default
						    .AppManual1EN;
						this.Manual2TextBox.Text = EasyWxDesign.Properties.Settings.Default
						    .AppManual2EN;
					}

					this.ReduceModeBox.IsChecked = EasyWxDesign.Properties.Settings.Default.AppReduceMode;
					if (DesignState.GetLanguage() == DesignState.Language.English) {
						this.LanguageComboBox.SelectedIndex = 1;
					} else {
						this.LanguageComboBox.SelectedIndex = 0;
					}
				}

				// From here on the snapshot is taken from the controls rather than the settings,
				// so it holds whatever the controls accepted, which is what HasParameterChanges
				// later reads back from them.
				this.savedPtxLow = this.PtxLowInput.Value;
				this.savedPtxMiddle = this.PtxMiddleInput.Value;
				this.savedPtxHigh = this.PtxHighInput.Value;
				this.savedPtxMax = this.PtxMaxInput.Value;
				this.savedPtxMinusTwo = this.PtxMinusTwoInput.Value;
				this.savedPtxMinusOne = this.PtxMinusOneInput.Value;
				this.savedPtxZero = this.PtxZeroInput.Value;
				this.savedPtxOne = this.PtxOneInput.Value;
				this.savedPtxTwo = this.PtxTwoInput.Value;
				this.savedDlimLow = this.DlimLowInput.Value;
				this.savedDlimMiddle = this.DlimMiddleInput.Value;
				this.savedDlimHigh = this.DlimHighInput.Value;
				this.savedDlimMax = this.DlimMaxInput.Value;
				this.savedDlimMinusTwo = this.DlimMinusTwoInput.Value;
				this.savedDlimMinusOne = this.DlimMinusOneInput.Value;
				this.savedDlimZero = this.DlimZeroInput.Value;
				this.savedDlimOne = this.DlimOneInput.Value;
				this.savedDlimTwo = this.DlimTwoInput.Value;
				this.savedRlim2 = this.Rlim2Input.Value;
				this.savedRlim1 = this.Rlim1Input.Value;
				this.savedRl1_2 = this.Rl1_2Input.Value;
				this.savedRl2_2 = this.Rl2_2Input.Value;
				this.savedRl3_2 = this.Rl3_2Input.Value;
				this.savedRl1_1 = this.Rl1_1Input.Value;
				this.savedRl2_1 = this.Rl2_1Input.Value;
				this.savedRl3_1 = this.Rl3_1Input.Value;
				// Slim values are widened from int? to double? in the same way as in
				// HasParameterChanges, so identical inputs compare equal there.
				System.Nullable<int> slimValue = this.Slim2Input.Value;
				System.Nullable<double> empty, slim2Converted;
				if (slimValue == null) {
					empty = null;
					slim2Converted = empty;
				} else {
					slim2Converted = new double?((double)slimValue);
				}

				this.savedSlim2 = slim2Converted;
				slimValue = this.Slim1Input.Value;
				System.Nullable<double> slim1Converted;
				if (slimValue == null) {
					empty = null;
					slim1Converted = empty;
				} else {
					slim1Converted = new double?((double)slimValue);
				}

				this.savedSlim1 = slim1Converted;
				this.savedManual1 = this.Manual1TextBox.Text;
				this.savedManual2 = this.Manual2TextBox.Text;
				this.savedReduceMode = this.ReduceModeBox.IsChecked;
				this.savedLanguageIndex = this.LanguageComboBox.SelectedIndex;
			} catch (Exception e1) {
				MessageBox.Show(e1.ToString());
			}
		}


		private void LanguageComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e) {
		}



		/// <summary>
		/// Lets the user drag the borderless window by pressing the left mouse button on any part
		/// of it that does not handle the press itself.
		/// </summary>
		private void Window_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {
			this.DragMove();
		}

		/// <summary>
		/// Clicking the label flips the check box; if IsChecked is null, the negation leaves it
		/// null.
		/// </summary>
		private void ReduceModeLabel_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {
			this.ReduceModeBox.IsChecked =!this.ReduceModeBox.IsChecked;
		}
	}
}
