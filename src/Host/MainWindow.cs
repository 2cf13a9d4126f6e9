/*
 * Drives selection, undo and label translation for a WPF design surface. Area controls sit on
 * DesignCanvas, each area's Canvas content holds antenna controls, and each control's Tag carries
 * its model. PushRevokeRecord pushes position records onto the shared DesignState.RevokeStack, and
 * UndoLastChange pops them on Ctrl+Z to move a control back or reinsert a removed one, renumbering
 * its siblings. Selection is the Selector.IsSelectedProperty attached value plus keyboard focus.
 * Undo and the language toggle set DesignState.IsModified, which ConfirmSave checks before
 * prompting to save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using EasyWxDesign;
using Microsoft.Win32;

namespace Host
{
	public sealed partial class MainWindow : Window
	{
		/// <summary>
		/// Accepts either the control itself or a Grid, Canvas or Rectangle whose DataContext is
		/// the control, then marks it selected and focuses it; any other argument type is ignored.
		/// For the container cases the DataContext must be a Control, since the cast result is used
		/// directly.
		/// </summary>
		private void SelectItem(object e)
		{
			Control control = e as ContentControl;
			if (control != null)
			{
				control.SetValue(Selector.IsSelectedProperty, true);
				control.Focus();
				return;
			}
			Grid grid = e as Grid;
			if (grid != null)
			{
				control = (grid.DataContext as Control);
				control.SetValue(Selector.IsSelectedProperty, true);
				control.Focus();
				return;
			}
			Canvas canvas = e as Canvas;
			if (canvas != null)
			{
				control = (canvas.DataContext as Control);
				control.SetValue(Selector.IsSelectedProperty, true);
				control.Focus();
				return;
			}
			Rectangle rectangle = e as Rectangle;
			if (rectangle == null)
			{
				return;
			}
			control = (rectangle.DataContext as Control);
			control.SetValue(Selector.IsSelectedProperty, true);
			control.Focus();
		}

		/// <summary>
		/// A Canvas argument binds to this overload rather than the object one, so passing
		/// DesignCanvas clears the selection of its children instead of selecting anything.
		/// </summary>
		private void SelectItem(Canvas e)
		{
			this.SetChildrenSelected(e, false);
		}

		/// <summary>
		/// Only direct children that are Controls are touched, so antennas nested inside an area's
		/// canvas keep their state.
		/// </summary>
		private void SetChildrenSelected(Canvas e, bool isSelected)
		{
			for (int i = 0; i < e.Children.Count; i++)
			{
				Control control = e.Children[i] as Control;
				if (control != null)
				{
					control.SetValue(Selector.IsSelectedProperty, isSelected);
				}
			}
		}

		/// <summary>
		/// Searches DesignCanvas children first, then the children of each area's Canvas content,
		/// and stops at the first focused Control. The field is only ever set to true here, so an
		/// earlier true value stays when nothing is focused.
		/// </summary>
		private void HasFocusedChild()
		{
			for (int i = 0; i < this.DesignCanvas.Children.Count; i++)
			{
				Control control = this.DesignCanvas.Children[i] as Control;
				if (control != null && control.IsFocused)
				{
					this.hasFocusedControl = true;
					return;
				}
			}
			if (this.areaControls != null)
			{
				foreach (ContentControl item in this.areaControls)
				{
					Canvas canvas = item.Content as Canvas;
					if (canvas != null)
					{
						for (int j = 0; j < canvas.Children.Count; j++)
						{
							Control control = canvas.Children[j] as Control;
							if (control != null && control.IsFocused)
							{
								hasFocusedControl = true;
								return;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Gives the first ScaleModel-tagged ContentControl the resolved style, removes its context
		/// menu and centres its render transform origin so transforms act around its middle; the
		/// loop ends after that one match.
		/// </summary>
		private void ApplyScaleStyle(Canvas e)
		{
			foreach (ContentControl item in e.Children.OfType<ContentControl>())
			{
				if (item.Tag != null && item.Tag is ScaleModel)
				{
					item.SetValue(FrameworkElement.StyleProperty, base.FindResource(StringResolver.Resolve(1491302411)) as Style);
					item.SetValue(FrameworkElement.ContextMenuProperty, null);
					item.SetValue(UIElement.RenderTransformOriginProperty, new Point(0.5, 0.5));
					break;
				}
			}
		}

		/// <summary>
		/// Unlike ApplyScaleStyle, this does not stop early: every AreaModel-tagged child gets the
		/// template and loses its context menu.
		/// </summary>
		private void ApplyAreaTemplate(Canvas e)
		{
			foreach (ContentControl item in e.Children.OfType<ContentControl>())
			{
				if (item.Tag != null && item.Tag is AreaModel)
				{
					item.SetValue(Control.TemplateProperty, base.FindResource(StringResolver.Resolve(1491302458)) as ControlTemplate);
					item.SetValue(FrameworkElement.ContextMenuProperty, null);
				}
			}
		}

		/// <summary>
		/// Returns the first DesignCanvas child whose AreaModel Number equals i, or null when none
		/// matches or no child carries an AreaModel.
		/// </summary>
		private ContentControl FindAreaControl(int i)
		{
			foreach (ContentControl item in this.DesignCanvas.Children.OfType<ContentControl>())
			{
				if (item.Tag != null)
				{
					AreaModel areaModel = item.Tag as AreaModel;
					if (areaModel != null && areaModel.Number == i)
					{
						return item;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Acts only on Z with Control as the sole modifier, while CanvasScroller is visible,
		/// ScrollerTwo is collapsed and the stack is not empty. Any exception, including First
		/// finding no match, is shown in a message box instead of propagating.
		/// </summary>
		private void UndoLastChange(object e, KeyEventArgs b)
		{
			try
			{
				if (b.KeyboardDevice.Modifiers == ModifierKeys.Control && b.Key == Key.Z && this.CanvasScroller.Visibility == Visibility.Visible && this.ScrollerTwo.Visibility == Visibility.Collapsed && DesignState.RevokeStack.Count > 0)
				{
					RevokeModel revoke = DesignState.RevokeStack.Pop();
					if (revoke.IsArea)
					{
						if (revoke.IsMove)
						{
							IEnumerable<ContentControl> enumerable = this.areaControls.Where((ContentControl i) => (i.Tag as AreaModel).Number == revoke.AreaNumber);
							double x = Canvas.GetLeft(enumerable.First());
							// Uses the same rule as PushRevokeRecord, so an unset Top is compared
							// as the rendered offset and an unchanged position is not rewritten.
							double y = double.IsNaN(Canvas.GetTop(enumerable.First())) ? VisualTreeHelper.GetOffset(enumerable.First()).Y : Canvas.GetTop(enumerable.First());
							if (revoke.Left != x || revoke.Top != y)
							{
								Canvas.SetLeft(enumerable.First(), revoke.Left);
								Canvas.SetTop(enumerable.First(), revoke.Top);
							}
						}
						else
						{
							// Restores a removed area. Walking from the end, every area numbered
							// at or above the removed one is raised by one, and the index of the
							// area that held that number becomes the insertion point. If no area
							// held it, num stays at Count and the control is appended. Example:
							// with areas 1, 2, 3 and removed area 2, the old 2 and 3 become 3 and
							// 4, and the restored control is inserted at the old 2's index.
							int num = this.areaControls.Count;
							for (int j = this.areaControls.Count - 1; j >= 0; j--)
							{
								AreaModel areaModel = this.areaControls[j].Tag as AreaModel;
								if (areaModel.Number >= revoke.AreaNumber)
								{
									if (areaModel.Number == revoke.AreaNumber)
									{
										num = j;
									}
									AreaModel areaModel2 = areaModel;
									int number = areaModel2.Number;
									areaModel2.Number = number + 1;
									Canvas canvas = this.areaControls[j].Content as Canvas;
									// The area's label is the first TextBlock in its canvas and is
									// rebuilt from the resolved prefix and the new number.
									if (canvas != null && canvas.Children.Count > 0 && canvas.Children[0] is TextBlock textBlock)
									{
										textBlock.Text = (areaModel.IsBorder ? (DesignState.LookupResource(StringResolver.Resolve(1491299709)) + areaModel.Number) : (DesignState.LookupResource(StringResolver.Resolve(1491299709)) + areaModel.Number));
									}
								}
							}
							this.areaControls.Insert(num, revoke.RemovedControl);
							this.DesignCanvas.Children.Add(revoke.RemovedControl);
							this.AddAreaButton.IsEnabled = true;
						}
						// After an area change the view returns to tab 0, and the antenna, area
						// and export tabs stay locked until re-enabled elsewhere.
						this.SelectTab(0);
						this.AntennaTab.IsEnabled = false;
						this.AreaTab.IsEnabled = false;
						this.ExportTab.IsEnabled = false;
					}
					else
					{
						// Antenna records find their parent area by ID, which the area renumbering
						// above never changes.
						Canvas canvas2 = this.areaControls.Where((ContentControl i) => (i.Tag as AreaModel).ID == revoke.AreaID).First().Content as Canvas;
						AntennaModel antennaModel = revoke.RemovedControl.Tag as AntennaModel;
						if (revoke.IsMove)
						{
							for (int k = 0; k < canvas2.Children.Count; k++)
							{
								if (canvas2.Children[k] is ContentControl contentControl && (contentControl.Tag as AntennaModel).Number == antennaModel.Number)
								{
									Canvas.SetLeft(contentControl, revoke.Left);
									Canvas.SetTop(contentControl, revoke.Top);
									break;
								}
							}
						}
						else
						{
							// Uses the same gap reopening as for areas: every antenna numbered at
							// or above the removed one is raised by one. The removed control,
							// which keeps its own number, is then appended to the canvas children.
							for (int l = 0; l < canvas2.Children.Count; l++)
							{
								if (canvas2.Children[l] is ContentControl contentControl)
								{
									AntennaModel antennaModel2 = contentControl.Tag as AntennaModel;
									if (antennaModel2.Number >= antennaModel.Number)
									{
										AntennaModel antennaModel3 = antennaModel2;
										int number = antennaModel3.Number;
										antennaModel3.Number = number + 1;
									}
								}
							}
							canvas2.Children.Add(revoke.RemovedControl);
							this.ButtonSix.IsEnabled = true;
						}
						this.SelectTab(2);
						this.AntennaTab.IsEnabled = false;
						this.ExportTab.IsEnabled = false;
					}
					// Every undo path marks the design modified, re-lays out the areas and clears
					// selection on DesignCanvas through the Canvas overload.
					DesignState.IsModified = true;
					this.RefreshAreaPositions();
					this.SelectItem(this.DesignCanvas);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
		}

		private void PushRevokeRecord(ContentControl e)
		{
			// Records the control's current Left and Top as a move, so UndoLastChange can put it
			// back. When Top is unset (NaN), the rendered vertical offset is stored instead.
			RevokeModel revoke = new RevokeModel
			{
				IsArea = true,
				IsMove = true,
				RemovedControl = e,
				Left = Canvas.GetLeft(e),
				Top = (double.IsNaN(Canvas.GetTop(e)) ? VisualTreeHelper.GetOffset(e).Y : Canvas.GetTop(e))
			};
			// The Tag must be an AreaModel or an AntennaModel; for an antenna the parent area's
			// number and ID are stored so undo can find the parent canvas.
			if (e.Tag is AreaModel areaModel)
			{
				revoke.AreaNumber = areaModel.Number;
				revoke.AreaID = areaModel.ID;
			}
			else
			{
				revoke.IsArea = false;
				revoke.AreaNumber = (e.Tag as AntennaModel).AreaNumber;
				revoke.AreaID = (e.Tag as AntennaModel).AreaID;
			}
			DesignState.RevokeStack.Push(revoke);
		}

		/// <summary>
		/// Maps three resolved resource strings to their counterparts and returns any other text
		/// unchanged. TranslateBackward holds the same pairs reversed, so a forward then backward
		/// pass restores these strings. Building the dictionary throws if two keys resolve to the
		/// same text.
		/// </summary>
		private string TranslateForward(string e)
		{
			string result = e;
			if (new Dictionary<string, string>
			{
				{
					DesignState.LookupResource(StringResolver.Resolve(1491303153)),
					DesignState.LookupResource(StringResolver.Resolve(1491303837))
				},
				{
					DesignState.LookupResource(StringResolver.Resolve(1491302916)),
					DesignState.LookupResource(StringResolver.Resolve(1491303826))
				},
				{
					DesignState.LookupResource(StringResolver.Resolve(1491302954)),
					DesignState.LookupResource(StringResolver.Resolve(1491303811))
				}
			}.ContainsKey(e))
			{
				result = new Dictionary<string, string>
				{
					{
						DesignState.LookupResource(StringResolver.Resolve(1491303153)),
						DesignState.LookupResource(StringResolver.Resolve(1491303837))
					},
					{
						DesignState.LookupResource(StringResolver.Resolve(1491302916)),
						DesignState.LookupResource(StringResolver.Resolve(1491303826))
					},
					{
						DesignState.LookupResource(StringResolver.Resolve(1491302954)),
						DesignState.LookupResource(StringResolver.Resolve(1491303811))
					}
				}[e];
			}
			return result;
		}

		private string TranslateBackward(string e)
		{
			string result = e;
			if (new Dictionary<string, string>
			{
				{
					DesignState.LookupResource(StringResolver.Resolve(1491303837)),
					DesignState.LookupResource(StringResolver.Resolve(1491303153))
				},
				{
					DesignState.LookupResource(StringResolver.Resolve(1491303826)),
					DesignState.LookupResource(StringResolver.Resolve(1491302916))
				},
				{
					DesignState.LookupResource(StringResolver.Resolve(1491303811)),
					DesignState.LookupResource(StringResolver.Resolve(1491302954))
				}
			}.ContainsKey(e))
			{
				result = new Dictionary<string, string>
				{
					{
						DesignState.LookupResource(StringResolver.Resolve(1491303837)),
						DesignState.LookupResource(StringResolver.Resolve(1491303153))
					},
					{
						DesignState.LookupResource(StringResolver.Resolve(1491303826)),
						DesignState.LookupResource(StringResolver.Resolve(1491302916))
					},
					{
						DesignState.LookupResource(StringResolver.Resolve(1491303811)),
						DesignState.LookupResource(StringResolver.Resolve(1491302954))
					}
				}[e];
			}
			return result;
		}

		/// <summary>
		/// true sends every TextBlock directly in GridTwo through TranslateForward and false
		/// through TranslateBackward; other children are skipped.
		/// </summary>
		private void ToggleLanguage(bool e)
		{
			foreach (UIElement child in this.GridTwo.Children)
			{
				if (child is TextBlock textBlock)
				{
					string text = textBlock.Text;
					if (e)
					{
						textBlock.Text = this.TranslateForward(text);
					}
					else
					{
						textBlock.Text = this.TranslateBackward(text);
					}
				}
			}
		}

		/// <summary>
		/// The label change applies only if SaveSettings returns true. Otherwise the check box is
		/// flipped back to its previous value, and a null state stays null.
		/// </summary>
		private void OnLanguageToggled(object sender, RoutedEventArgs e)
		{
			bool @checked = true;
			CheckBox checkBox = sender as CheckBox;
			if (this.SaveSettings())
			{
				bool? isChecked = checkBox.IsChecked;
				bool valueOrDefault = isChecked.GetValueOrDefault();
				// Only an explicit true counts as checked; false and null both take the backward
				// path.
				if (isChecked.HasValue && valueOrDefault == @checked)
				{
					this.ToggleLanguage(true);
				}
				else
				{
					this.ToggleLanguage(false);
				}
				DesignState.IsModified = true;
			}
			else
			{
				checkBox.IsChecked = ((!checkBox.IsChecked.HasValue) ? null : new bool?(!checkBox.IsChecked.GetValueOrDefault()));
			}
		}

		/// <summary>
		/// Returns true when nothing is modified, the user declines, or the save finishes. Returns
		/// false when the user cancels the prompt, dismisses the file dialog, or anything throws.
		/// </summary>
		private bool ConfirmSave()
		{
			bool result = true;
			bool flag = true;
			try
			{
				if (DesignState.IsModified)
				{
					System.Windows.Forms.DialogResult dialogResult = new ConfirmDialog().ShowDialog();
					if (dialogResult == System.Windows.Forms.DialogResult.Yes)
					{
						// Without a current path the user picks a target file through a dialog
						// using the resolved filter; otherwise the project is saved to the current
						// path.
						if (string.IsNullOrEmpty(this.currentFilePath) && !File.Exists(this.currentFilePath))
						{
							SaveFileDialog saveFileDialog = new SaveFileDialog();
							saveFileDialog.Filter = StringResolver.Resolve(1491296963);
							bool? flag2 = saveFileDialog.ShowDialog();
							bool valueOrDefault = flag2.GetValueOrDefault();
							// flag is always true here, so only a dialog result of exactly true
							// proceeds to save.
							if (!(flag2.HasValue && valueOrDefault == flag))
							{
								result = false;
							}
							else
							{
								this.SaveProject(saveFileDialog.FileName);
							}
						}
						else
						{
							this.SaveProject(this.currentFilePath);
						}
					}
					else if (dialogResult == System.Windows.Forms.DialogResult.Cancel)
					{
						result = false;
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
				result = false;
			}
			return result;
		}
	}
}
