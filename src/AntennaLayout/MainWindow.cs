/*
 * Lets the user draw rectangular areas on a design canvas, nudge them with the arrow keys, zoom
 * with Ctrl and the mouse wheel, and enter a mic count for each area in a side panel before a
 * layout planner checks the design. Two shared lists tie this together: areaControls holds the
 * area ContentControls, each with an AreaModel in its Tag, and antennaUpDowns holds the count
 * inputs, each tagged with its area's Number. CreateAreaControl fills areaControls and
 * BuildMicList builds one input row per area from it. OnMicCountChanged, ApplyMicCounts and
 * RunLayoutCheck then match inputs back to models by Number. Most handlers catch any exception and
 * show it in a message box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using EasyWxDesign;
using Xceed.Wpf.Toolkit;
using MessageBox = System.Windows.MessageBox;

namespace AntennaLayout;

public sealed partial class MainWindow : Window
{
	/// <summary>
	/// Builds a new area sized to the current selectionRectangle, so a drag rectangle must exist
	/// when this is called. The fill colour and the AreaType both come from the same radio-button
	/// chain. The control is appended to areaControls but is not positioned or added to
	/// DesignCanvas here.
	/// </summary>
	private ContentControl CreateAreaControl()
	{
		ContentControl contentControl = new ContentControl
		{
			Width = selectionRectangle.Width,
			Height = selectionRectangle.Height,
			Opacity = 0.6,
			BorderBrush = Brushes.LimeGreen,
			Template = FindResource(StringResolver.Resolve(1491302458)) as ControlTemplate,
			SnapsToDevicePixels = true
		};
		// A radio button counts only when IsChecked is exactly true, so an unchecked or
		// indeterminate (null) state falls through to the next option.
		bool? isChecked = RadioOptionOne.IsChecked;
		bool flag = true;
		if (isChecked.GetValueOrDefault() == flag && isChecked.HasValue)
		{
			contentControl.Background = Brushes.Aquamarine;
		}
		else
		{
			isChecked = RadioOptionTwo.IsChecked;
			flag = true;
			if (isChecked.GetValueOrDefault() == flag && isChecked.HasValue)
			{
				contentControl.Background = new SolidColorBrush(Color.FromRgb(120, 120, 222));
			}
			else
			{
				isChecked = RadioOptionThree.IsChecked;
				flag = true;
				if (isChecked.GetValueOrDefault() == flag && isChecked.HasValue)
				{
					contentControl.Background = Brushes.Plum;
				}
				else
				{
					// This is the fallback when none of the first three options is checked; the
					// matching type below is SR100.
					contentControl.Background = new SolidColorBrush(Color.FromRgb(byte.MaxValue, 204, 153));
				}
			}
		}
		// The control is added before the label is built, so areaControls.Count is this area's
		// 1-based position. For example, with two existing areas the label suffix and Number are
		// both 3.
		areaControls.Add(contentControl);
		Canvas content = new Canvas();
		TextBlock textBlock = new TextBlock
		{
			Text = DesignState.LookupResource(StringResolver.Resolve(1491299709)) + areaControls.Count,
			TextAlignment = TextAlignment.Center,
			Margin = new Thickness(2.0),
			IsHitTestVisible = false,
			FontWeight = DesignState.HeavyFontWeight,
			FontSize = DesignState.DefaultFontSize
		};
		// Measuring with infinite space gives the text's natural size, which is needed to place
		// it. For a 200-wide area with text 40 wide, the label's left is (200-40)/2 = 80.
		textBlock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
		Size desiredSize = textBlock.DesiredSize;
		content.Children.Add(textBlock);
		Canvas.SetLeft(textBlock, (contentControl.Width - desiredSize.Width) / 2.0);
		// Top is the area height minus the text height, which pins the label to the bottom edge of
		// the area.
		Canvas.SetTop(textBlock, contentControl.Height - desiredSize.Height);
		contentControl.Content = content;
		// areaCounter grows with every created area and feeds ID, while Number is the list count
		// at the moment of creation.
		areaCounter++;
		// Every new area starts with mic location All and the same default transit loss on all
		// four sides.
		AreaModel areaModel = new AreaModel
		{
			ID = areaCounter,
			Number = areaControls.Count,
			MicLocation = DesignState.MicLocation.All,
			LossTop = EasyWxDesign.Properties.Settings.Default.DefaultTransitLoss,
			LossBottom = EasyWxDesign.Properties.Settings.Default.DefaultTransitLoss,
			LossRight = EasyWxDesign.Properties.Settings.Default.DefaultTransitLoss,
			LossLeft = EasyWxDesign.Properties.Settings.Default.DefaultTransitLoss
		};
		// This repeats the colour chain's order exactly, so option one always pairs aquamarine
		// with SR200A, option two (120,120,222) with SR200, and option three plum with SR152.
		isChecked = RadioOptionOne.IsChecked;
		flag = true;
		if (isChecked.GetValueOrDefault() == flag && isChecked.HasValue)
		{
			areaModel.AreaType = DesignState.AreaType.SR200A;
		}
		else
		{
			isChecked = RadioOptionTwo.IsChecked;
			flag = true;
			if (isChecked.GetValueOrDefault() == flag && isChecked.HasValue)
			{
				areaModel.AreaType = DesignState.AreaType.SR200;
			}
			else
			{
				isChecked = RadioOptionThree.IsChecked;
				flag = true;
				if (isChecked.GetValueOrDefault() == flag && isChecked.HasValue)
				{
					areaModel.AreaType = DesignState.AreaType.SR152;
				}
				else
				{
					areaModel.AreaType = DesignState.AreaType.SR100;
				}
			}
		}
		contentControl.Tag = areaModel;
		// The editor is wired to this control, the canvas, the shared list and the toolbar items,
		// so the context-menu actions it builds operate on them.
		AreaEditor areaEditor = new AreaEditor();
		areaEditor.SetContentControl(contentControl);
		areaEditor.SetCanvas(DesignCanvas);
		areaEditor.SetAreaList(areaControls);
		areaEditor.SetDeleteButton(AddAreaButton);
		areaEditor.SetAreaMenu(EditMenuItem);
		contentControl.ContextMenu = areaEditor.CreateAreaContextMenu();
		areaEditor.SetEditButton(ButtonSix);
		areaEditor.SetCopyButton(ClearMicCountButton);
		areaEditor.SetMoveButton(ButtonFive);
		// Arrow and Delete keys on this area are routed to HandleKeyDown.
		contentControl.KeyDown += HandleKeyDown;
		return contentControl;
	}

	/// <summary>
	/// Handles a key press on a selected area. Arrow keys move it one unit, and Delete removes it
	/// through an AreaEditor. Every handled key sends the user back to the first tab, disables the
	/// later tabs and flags the design as modified. Unselected or non-ContentControl senders are
	/// ignored.
	/// </summary>
	private void HandleKeyDown(object sender, KeyEventArgs e)
	{
		try
		{
			if (!(sender is ContentControl contentControl) || !Selector.GetIsSelected(contentControl))
			{
				return;
			}
			// This runs for any key on a selected area, before the key is filtered.
			UndoLastChange(sender, e);
			// Keys other than the four arrows and Delete stop here, so the tab reset below does
			// not happen for them.
			if (e.Key != Key.Left && e.Key != Key.Right && e.Key != Key.Up && e.Key != Key.Down && e.Key != Key.Delete)
			{
				return;
			}
			if (e.Key != Key.Left)
			{
				if (e.Key != Key.Right)
				{
					if (e.Key != Key.Up)
					{
						if (e.Key != Key.Down)
						{
							if (e.Key == Key.Delete)
							{
								// Delete gets a fresh editor wired exactly like the one in
								// CreateAreaControl. OnRemoveAreaClick is called with null sender
								// and args.
								AreaEditor areaEditor = new AreaEditor();
								areaEditor.SetContentControl(contentControl);
								areaEditor.SetCanvas(DesignCanvas);
								areaEditor.SetAreaList(areaControls);
								areaEditor.SetDeleteButton(AddAreaButton);
								areaEditor.SetAreaMenu(EditMenuItem);
								areaEditor.SetEditButton(ButtonSix);
								areaEditor.SetCopyButton(ClearMicCountButton);
								areaEditor.SetMoveButton(ButtonFive);
								areaEditor.OnRemoveAreaClick(null, null);
							}
						}
						else
						{
							// The current position is recorded before every move so the move can
							// be undone.
							PushRevokeRecord(contentControl);
							double value = Canvas.GetTop(contentControl) + 1.0;
							// Down is clamped to canvas height minus area height minus 2. For
							// example, with canvas 600, area 100 and top 498, the new value 499
							// exceeds 498, so the top stays at 498.
							Canvas.SetTop(contentControl, (value > DesignCanvas.Height - contentControl.Height - 2.0) ? (DesignCanvas.Height - contentControl.Height - 2.0) : value);
						}
					}
					else
					{
						PushRevokeRecord(contentControl);
						double value2 = Canvas.GetTop(contentControl) - 1.0;
						// Up moves one unit. A result below zero is replaced by -2.0.
						Canvas.SetTop(contentControl, (value2 < 0.0) ? (-2.0) : value2);
					}
				}
				else
				{
					PushRevokeRecord(contentControl);
					double value3 = Canvas.GetLeft(contentControl) + 1.0;
					// Right is clamped like Down: with width 800, area 100 and left 698, the new
					// value 699 becomes 698.
					Canvas.SetLeft(contentControl, (value3 > DesignCanvas.Width - contentControl.Width - 2.0) ? (DesignCanvas.Width - contentControl.Width - 2.0) : value3);
				}
			}
			else
			{
				PushRevokeRecord(contentControl);
				double value4 = Canvas.GetLeft(contentControl) - 1.0;
				// Left stops at 0.
				Canvas.SetLeft(contentControl, (value4 < 0.0) ? 0.0 : value4);
			}
			// Moves and deletes both reach this point. It returns to tab 0, disables the antenna,
			// area and export tabs, and marks the design as modified.
			SelectTab(0);
			AntennaTab.IsEnabled = false;
			AreaTab.IsEnabled = false;
			ExportTab.IsEnabled = false;
			DesignState.IsModified = true;
			// Marking the event handled stops the arrow key from bubbling to parent elements.
			e.Handled = true;
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.ToString());
		}
	}

	/// <summary>
	/// Ends a drag: it forgets the drag start point, removes the rubber-band rectangle from the
	/// canvas, and clears the RadioOptionOne, RadioOptionTwo and RadioOptionFour selections.
	/// </summary>
	private void ClearSelectionRectangle(object sender, MouseButtonEventArgs e)
	{
		lastMousePosition = null;
		if (selectionRectangle != null)
		{
			DesignCanvas.Children.Remove(selectionRectangle);
			selectionRectangle = null;
		}
		RadioOptionOne.IsChecked = false;
		RadioOptionTwo.IsChecked = false;
		RadioOptionFour.IsChecked = false;
	}

	/// <summary>
	/// Resizes the rubber band so that it always spans the drag start and the current pointer,
	/// whichever direction the drag goes. For example, start (100,50) and pointer (60,80) give left
	/// 60, width 40, top 50 and height 30.
	/// </summary>
	private void UpdateSelectionRectangle(object sender, MouseEventArgs e)
	{
		if (selectionRectangle != null)
		{
			double left = 0.0;
			double top = 0.0;
			double width = 0.0;
			double height = 0.0;
			Point position = e.GetPosition(DesignCanvas);
			// Reading Value requires lastMousePosition to hold the drag start whenever
			// selectionRectangle is not null.
			Point value = lastMousePosition.Value;
			if (position.X > value.X)
			{
				left = value.X;
				width = position.X - value.X;
			}
			else
			{
				left = position.X;
				width = value.X - position.X;
			}
			if (position.Y > value.Y)
			{
				top = value.Y;
				height = position.Y - value.Y;
			}
			else
			{
				top = position.Y;
				height = value.Y - position.Y;
			}
			selectionRectangle.Width = width;
			selectionRectangle.Height = height;
			Canvas.SetLeft(selectionRectangle, left);
			Canvas.SetTop(selectionRectangle, top);
		}
	}

	/// <summary>
	/// Zooms the canvas only while either Ctrl key is held. Each wheel event changes the scale by
	/// 0.1, whatever the size of Delta.
	/// </summary>
	private void HandleZoom(object sender, MouseWheelEventArgs e)
	{
		try
		{
			if (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl))
			{
				return;
			}
			TransformGroup transformGroup = DesignCanvas.RenderTransform as TransformGroup;
			if (e.Delta > 0)
			{
				currentScale += 0.1;
			}
			else
			{
				currentScale -= 0.1;
			}
			// Scale never drops below 1.0: going under it restores the unzoomed layout instead.
			if (currentScale < 1.0)
			{
				ResetZoom();
				return;
			}
			CanvasScroller.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
			CanvasScroller.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
			if (transformGroup == null)
			{
				transformGroup = new TransformGroup();
			}
			// The group is cleared before each update, so it only ever holds the single latest
			// scale, centred on the canvas middle.
			transformGroup.Children.Clear();
			transformGroup.Children.Add(new ScaleTransform(currentScale, currentScale, (DesignCanvas.Width - 2.0) / 2.0, (DesignCanvas.Height - 2.0) / 2.0));
			DesignCanvas.RenderTransform = transformGroup;
			// A render transform does not affect layout, so CanvasContent is resized to give the
			// scroller the scaled extent. For example, a border of 602 at scale 1.5 gives
			// (602-2)*1.5 = 900.
			CanvasContent.Height = (CanvasBorder.Height - 2.0) * currentScale;
			CanvasContent.Width = (CanvasBorder.Width - 2.0) * currentScale;
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.ToString());
		}
	}

	/// <summary>
	/// When hasFocusedControl is set, this call only clears the flag. Otherwise it refreshes area
	/// positions and selects the canvas.
	/// </summary>
	private void ToggleDrawMode(object sender, RoutedEventArgs e)
	{
		if (hasFocusedControl)
		{
			hasFocusedControl = false;
		}
		else
		{
			RefreshAreaPositions();
			SelectItem(DesignCanvas);
		}
	}

	/// <summary>
	/// Restores scale 1.0: the content is sized to the border minus 2, scrollbars are disabled and
	/// the transform is dropped.
	/// </summary>
	private void ResetZoom()
	{
		CanvasContent.Width = CanvasBorder.Width - 2.0;
		CanvasContent.Height = CanvasBorder.Height - 2.0;
		currentScale = 1.0;
		CanvasScroller.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
		CanvasScroller.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
		DesignCanvas.RenderTransform = null;
	}

	/// <summary>
	/// Removes every area control from the canvas and then sets the list to null. areaControls must
	/// be recreated before CreateAreaControl runs, because that method calls Add on it. A second
	/// call returns immediately.
	/// </summary>
	private void ClearAreas()
	{
		if (areaControls == null)
		{
			return;
		}
		List<ContentControl>.Enumerator enumerator = areaControls.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				ContentControl current = enumerator.Current;
				DesignCanvas.Children.Remove(current);
			}
		}
		finally
		{
			((IDisposable)enumerator).Dispose();
		}
		areaControls = null;
	}

	/// <summary>
	/// Takes the first ContentControl on the canvas as the scale marker, so its Tag must be a
	/// ScaleModel. With no such child, First throws and the error is shown.
	/// </summary>
	private void EditScale(object sender, RoutedEventArgs e)
	{
		bool flag = true;
		try
		{
			ScaleInputWindow scaleInputWindow = new ScaleInputWindow();
			ContentControl content = DesignCanvas.Children.OfType<ContentControl>().First();
			scaleInputWindow.SetContentHost(content);
			scaleInputWindow.Owner = this;
			bool? dialogResult = scaleInputWindow.ShowDialog();
			// Only an OK result (true) applies the value.
			if (dialogResult.GetValueOrDefault() == flag && dialogResult.HasValue)
			{
				EasyWxDesign.Properties.Settings.Default.PrjScale = Convert.ToDouble(scaleInputWindow.ScaleInput.Text);
				EasyWxDesign.Properties.Settings.Default.Save();
				(content.Tag as ScaleModel).StandardLength = Convert.ToDouble(scaleInputWindow.ScaleInput.Text);
				DesignState.IsModified = true;
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.ToString());
		}
	}

	/// <summary>
	/// Refits area labels, rebuilds the mic-count panel, switches tabs, disables the fourth tab and
	/// marks the design as modified.
	/// </summary>
	private void ResetLayout(object sender, RoutedEventArgs e)
	{
		try
		{
			FitAreaLabels();
			BuildMicList();
			SelectTabIndex(2, false);
			SelectTab(1);
			(MainTabs.Items[3] as TabItem).IsEnabled = false;
			DesignState.IsModified = true;
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.ToString());
		}
	}

	/// <summary>
	/// Rebuilds antennaUpDowns and DetailsPanel from scratch, with a header at index 0 followed by
	/// one row per area. RunLayoutCheck later removes index 0, expecting it to be this header or an
	/// earlier result grid.
	/// </summary>
	private void BuildMicList()
	{
		try
		{
			antennaUpDowns = new List<IntegerUpDown>();
			DetailsPanel.Children.Clear();
			TextBlock textBlock = new TextBlock
			{
				Text = DesignState.LookupResource(StringResolver.Resolve(1491302507)),
				FontSize = 14.0,
				HorizontalAlignment = HorizontalAlignment.Center,
				VerticalAlignment = VerticalAlignment.Center
			};
			DetailsPanel.Children.Add(textBlock);
			List<ContentControl>.Enumerator enumerator = areaControls.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					ContentControl current = enumerator.Current;
					// Areas without a Canvas that has children are skipped and get no input row.
					if (current != null && current.Content != null)
					{
						Canvas canvas = current.Content as Canvas;
						if (canvas != null && canvas.Children.Count > 0)
						{
							TextBlock source = canvas.Children[0] as TextBlock;
							// The row title is the first line of the area's label text. The area's
							// model is passed along so the row can be keyed by its Number.
							antennaUpDowns.Add(CreateMicRow(source.Text.Split('\n')[0], current.Tag as AreaModel));
						}
					}
				}
			}
			finally
			{
				((IDisposable)enumerator).Dispose();
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.ToString());
		}
	}

	/// <summary>
	/// Adds one row grid to DetailsPanel: 5-pixel spacer rows above and below, a title in row 1,
	/// and in row 2 a caption, the count input and a trailing text in columns of flexible, 45 and
	/// 38 pixels. It returns the input, whose Tag carries area.Number for matching back to the
	/// model.
	/// </summary>
	private IntegerUpDown CreateMicRow(string title, AreaModel area)
	{
		Grid grid = new Grid
		{
			Height = 60.0
		};
		grid.RowDefinitions.Add(new RowDefinition
		{
			Height = new GridLength(5.0)
		});
		grid.RowDefinitions.Add(new RowDefinition());
		grid.RowDefinitions.Add(new RowDefinition());
		grid.RowDefinitions.Add(new RowDefinition
		{
			Height = new GridLength(5.0)
		});
		grid.ColumnDefinitions.Add(new ColumnDefinition());
		grid.ColumnDefinitions.Add(new ColumnDefinition
		{
			Width = new GridLength(45.0)
		});
		grid.ColumnDefinitions.Add(new ColumnDefinition
		{
			Width = new GridLength(38.0)
		});
		TextBlock textBlock = new TextBlock
		{
			Text = title,
			FontSize = 14.0,
			HorizontalAlignment = HorizontalAlignment.Center,
			VerticalAlignment = VerticalAlignment.Center
		};
		grid.Children.Add(textBlock);
		Grid.SetRow(textBlock, 1);
		Grid.SetColumn(textBlock, 0);
		TextBlock textBlock2 = new TextBlock
		{
			Text = DesignState.LookupResource(StringResolver.Resolve(1491302790)),
			FontSize = 14.0,
			HorizontalAlignment = HorizontalAlignment.Center,
			VerticalAlignment = VerticalAlignment.Center
		};
		grid.Children.Add(textBlock2);
		Grid.SetRow(textBlock2, 2);
		Grid.SetColumn(textBlock2, 0);
		IntegerUpDown integerUpDown = new IntegerUpDown
		{
			ShowButtonSpinner = false,
			Minimum = 0,
			FontSize = 14.0,
			Tag = area.Number
		};
		// A previously entered count is preloaded, and the apply buttons are enabled because a
		// nonzero count exists.
		if (area.InputMicCount > 0)
		{
			integerUpDown.Value = area.InputMicCount;
			ApplyMicCountButton.IsEnabled = true;
			ApplyButton.IsEnabled = ApplyMicCountButton.IsEnabled;
		}
		// The handler is attached after the preload, so setting the initial Value does not trigger
		// OnMicCountChanged.
		integerUpDown.ValueChanged += OnMicCountChanged;
		grid.Children.Add(integerUpDown);
		Grid.SetRow(integerUpDown, 2);
		Grid.SetColumn(integerUpDown, 1);
		TextBlock textBlock3 = new TextBlock
		{
			Text = DesignState.LookupResource(StringResolver.Resolve(1491302839)),
			FontSize = 14.0,
			HorizontalAlignment = HorizontalAlignment.Center,
			VerticalAlignment = VerticalAlignment.Center
		};
		grid.Children.Add(textBlock3);
		Grid.SetRow(textBlock3, 2);
		Grid.SetColumn(textBlock3, 2);
		DetailsPanel.Children.Add(grid);
		return integerUpDown;
	}

	/// <summary>
	/// Rescans every input after any change. Each nonzero value is copied into its area's
	/// InputMicCount, found through FindAreaControl by Number. Empty or zero inputs are skipped, so
	/// their models keep their earlier value.
	/// </summary>
	public void OnMicCountChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
	{
		try
		{
			bool flag = false;
			List<IntegerUpDown>.Enumerator enumerator = antennaUpDowns.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					IntegerUpDown current = enumerator.Current;
					int? value = current.Value;
					if (value.HasValue)
					{
						value = current.Value;
						if (value != 0)
						{
							flag = true;
							AreaModel areaModel = FindAreaControl(Convert.ToInt32(current.Tag)).Tag as AreaModel;
							value = current.Value;
							if (!value.HasValue)
							{
								value = 0;
							}
							areaModel.InputMicCount = value.Value;
						}
					}
				}
			}
			finally
			{
				((IDisposable)enumerator).Dispose();
			}
			// The apply buttons are enabled only while at least one input holds a nonzero count.
			ApplyMicCountButton.IsEnabled = flag;
			ApplyButton.IsEnabled = ApplyMicCountButton.IsEnabled;
			DesignState.IsModified = true;
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.ToString());
		}
	}

	/// <summary>
	/// Flips HasEllipseShape, then draws or removes the range circle on every ContentControl nested
	/// in each area's canvas. The label TextBlock is skipped by the type test.
	/// </summary>
	private void ToggleAreaHighlight(object sender, RoutedEventArgs e)
	{
		try
		{
			if (HasEllipseShape)
			{
				HasEllipseShape = false;
			}
			else
			{
				HasEllipseShape = true;
			}
			List<ContentControl>.Enumerator enumerator = areaControls.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					foreach (object current in (enumerator.Current.Content as Canvas).Children)
					{
						if (current is ContentControl)
						{
							if (HasEllipseShape)
							{
								DesignState.DrawRangeCircle(current as ContentControl);
							}
							else
							{
								DesignState.RemoveRangeCircle(current as ContentControl);
							}
						}
					}
				}
			}
			finally
			{
				((IDisposable)enumerator).Dispose();
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.ToString());
		}
	}

	/// <summary>
	/// For each area, finds the input whose Tag equals the area's Number and stores its value as
	/// both MicCount and InputMicCount. An empty input converts to 0 through Convert.ToInt32, which
	/// returns 0 for null.
	/// </summary>
	private void ApplyMicCounts(object sender, RoutedEventArgs e)
	{
		try
		{
			List<ContentControl>.Enumerator enumerator = areaControls.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					ContentControl current = enumerator.Current;
					AreaModel areaModel = current.Tag as AreaModel;
					List<IntegerUpDown>.Enumerator enumerator2 = antennaUpDowns.GetEnumerator();
					try
					{
						while (enumerator2.MoveNext())
						{
							IntegerUpDown current2 = enumerator2.Current;
							int num = areaModel.Number;
							if (num == (int)current2.Tag)
							{
								areaModel.MicCount = Convert.ToInt32(current2.Value);
								areaModel.InputMicCount = areaModel.MicCount;
							}
						}
					}
					finally
					{
						((IDisposable)enumerator2).Dispose();
					}
				}
			}
			finally
			{
				((IDisposable)enumerator).Dispose();
			}
			SelectTab(2);
			DesignState.IsModified = true;
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.ToString());
		}
	}

	/// <summary>
	/// Validates the entered counts and shows the outcome. It first removes DetailsPanel's top
	/// entry, copies every input into its model as ApplyMicCounts does, and flags any area that has
	/// a nonzero count but nothing placed in it. If no area is flagged, the layout planner checks
	/// the whole canvas and a result header replaces the removed entry.
	/// </summary>
	private void RunLayoutCheck(object sender, RoutedEventArgs e)
	{
		bool flag = true;
		try
		{
			DetailsPanel.Children.RemoveAt(0);
			bool flag2 = false;
			using (List<ContentControl>.Enumerator enumerator = areaControls.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					ContentControl current = enumerator.Current;
					AreaModel areaModel = current.Tag as AreaModel;
					List<IntegerUpDown>.Enumerator enumerator2 = antennaUpDowns.GetEnumerator();
					while (true)
					{
						if (!enumerator2.MoveNext())
						{
							break;
						}
						IntegerUpDown current2 = enumerator2.Current;
						int num = areaModel.Number;
						if (num != (int)current2.Tag)
						{
							continue;
						}
						areaModel.MicCount = Convert.ToInt32(current2.Value);
						areaModel.InputMicCount = areaModel.MicCount;
						// A child count below 2 means the area's canvas holds only its label. Such
						// an area gets a red border when it has a count, and the check stops after
						// showing a dialog.
						if ((current.Content as Canvas).Children.Count < 2 && areaModel.MicCount > 0)
						{
							flag2 = true;
							current.BorderBrush = Brushes.Red;
							// Only the first input matching this area's Number is used.
							break;
						}
						current.BorderBrush = Brushes.LimeGreen;
						break;
					}
				}
			}
			if (flag2)
			{
				TextBlock element = new TextBlock
				{
					Text = DesignState.LookupResource(StringResolver.Resolve(1491302507)),
					FontSize = 14.0,
					HorizontalAlignment = HorizontalAlignment.Center,
					VerticalAlignment = VerticalAlignment.Center
				};
				// The header is reinserted at index 0 so a later run can remove it again.
				DetailsPanel.Children.Insert(0, element);
				TextViewerWindow viewer = new TextViewerWindow(DesignState.LookupResource(StringResolver.Resolve(1491302665)))
				{
					Owner = this
				};
				viewer.ShowDialog();
				SelectTab(2);
				return;
			}
			bool hasError = false;
			// micCountsHigh stays null when the planner reports neither case. True shows red text
			// and false shows blue text.
			bool? micCountsHigh = null;
			AntennaLayoutPlanner planner = new AntennaLayoutPlanner(DesignCanvas);
			planner.SetUseProjectSettings(gridVisible);
			if (planner.CheckMicCounts(ref hasError, ref micCountsHigh))
			{
				Grid grid = new Grid();
				grid.RowDefinitions.Add(new RowDefinition());
				grid.RowDefinitions.Add(new RowDefinition());
				grid.ColumnDefinitions.Add(new ColumnDefinition());
				grid.ColumnDefinitions.Add(new ColumnDefinition());
				TextBlock textBlock = new TextBlock
				{
					Text = DesignState.LookupResource(StringResolver.Resolve(1491302439)),
					FontSize = 12.0,
					VerticalAlignment = VerticalAlignment.Center
				};
				TextBlock textBlock2 = new TextBlock
				{
					Text = DesignState.LookupResource(StringResolver.Resolve(1491302484)),
					FontSize = 12.0,
					Foreground = Brushes.Red,
					VerticalAlignment = VerticalAlignment.Center,
					Margin = new Thickness(10.0, 0.0, 0.0, 0.0)
				};
				TextBlock textBlock3 = new TextBlock
				{
					FontSize = 12.0,
					VerticalAlignment = VerticalAlignment.Center
				};
				TextBlock textBlock4 = new TextBlock
				{
					FontSize = 12.0,
					Foreground = Brushes.Red,
					TextWrapping = TextWrapping.Wrap,
					VerticalAlignment = VerticalAlignment.Center,
					HorizontalAlignment = HorizontalAlignment.Center
				};
				// An error message takes precedence over the mic-count message.
				if (hasError)
				{
					textBlock4.Text = DesignState.LookupResource(StringResolver.Resolve(1491302718));
				}
				else if (micCountsHigh.HasValue)
				{
					if (micCountsHigh.GetValueOrDefault() == flag && micCountsHigh.HasValue)
					{
						textBlock3.Text = DesignState.LookupResource(StringResolver.Resolve(1491302703));
						textBlock3.Foreground = Brushes.Red;
					}
					else
					{
						textBlock3.Text = DesignState.LookupResource(StringResolver.Resolve(1491302748));
						textBlock3.Foreground = Brushes.Blue;
					}
					textBlock4.Text = DesignState.LookupResource(StringResolver.Resolve(1491302469));
				}
				StackPanel stackPanel = new StackPanel
				{
					Orientation = Orientation.Horizontal,
					HorizontalAlignment = HorizontalAlignment.Center
				};
				Grid.SetColumnSpan(stackPanel, 2);
				stackPanel.Children.Add(textBlock);
				stackPanel.Children.Add(textBlock2);
				stackPanel.Children.Add(textBlock3);
				grid.Children.Add(stackPanel);
				Grid.SetRow(textBlock4, 1);
				Grid.SetColumn(textBlock4, 0);
				Grid.SetColumnSpan(textBlock4, 2);
				grid.Children.Add(textBlock4);
				DetailsPanel.Children.Insert(0, grid);
				// MicErr is read from each model after CheckMicCounts. It turns the matching input
				// red on white text, and otherwise white with blue text.
				foreach (ContentControl areaControl in areaControls)
				{
					AreaModel areaModel = areaControl.Tag as AreaModel;
					foreach (IntegerUpDown upDown in antennaUpDowns)
					{
						if (areaModel.Number == (int)upDown.Tag)
						{
							if (areaModel.MicErr)
							{
								upDown.Background = Brushes.Red;
								upDown.Foreground = Brushes.White;
								break;
							}
							upDown.Background = Brushes.White;
							upDown.Foreground = Brushes.Blue;
							break;
						}
					}
				}
			}
			else
			{
				// When CheckMicCounts returns false, a two-column summary is shown and every input
				// is reset to white with blue text.
				Grid grid2 = new Grid();
				grid2.ColumnDefinitions.Add(new ColumnDefinition());
				grid2.ColumnDefinitions.Add(new ColumnDefinition());
				TextBlock content = new TextBlock
				{
					Text = DesignState.LookupResource(StringResolver.Resolve(1491302439)),
					FontSize = 12.0,
					VerticalAlignment = VerticalAlignment.Center,
					HorizontalAlignment = HorizontalAlignment.Center
				};
				TextBlock content2 = new TextBlock
				{
					Text = DesignState.LookupResource(StringResolver.Resolve(1491302522)),
					FontSize = 12.0,
					Foreground = Brushes.Blue,
					VerticalAlignment = VerticalAlignment.Center,
					HorizontalAlignment = HorizontalAlignment.Center
				};
				Grid.SetRow(content, 0);
				Grid.SetColumn(content, 0);
				grid2.Children.Add(content);
				Grid.SetRow(content2, 0);
				Grid.SetColumn(content2, 1);
				grid2.Children.Add(content2);
				DetailsPanel.Children.Insert(0, grid2);
				List<IntegerUpDown>.Enumerator enumerator3 = antennaUpDowns.GetEnumerator();
				try
				{
					while (enumerator3.MoveNext())
					{
						Control control = enumerator3.Current;
						control.Background = Brushes.White;
						control.Foreground = Brushes.Blue;
					}
				}
				finally
				{
					((IDisposable)enumerator3).Dispose();
				}
			}
			ScaleScroller.ScrollToTop();
			ShowResults(null);
			SelectTabIndex(3, false);
			SelectTab(1);
			DesignState.IsModified = true;
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.ToString());
		}
	}

	/// <summary>
	/// Returns at once when the canvas has two or fewer children. Otherwise it totals, for each
	/// ContentControl with content, the children of its canvas beyond the first.
	/// </summary>
	private void CountExtraChannels()
	{
		if (DesignCanvas.Children.Count <= 2)
		{
			return;
		}
		int num = 0;
		for (int i = 0; i < DesignCanvas.Children.Count; i++)
		{
			ContentControl contentControl = DesignCanvas.Children[i] as ContentControl;
			if (contentControl != null && contentControl.Content != null)
			{
				Canvas canvas = contentControl.Content as Canvas;
				num += canvas.Children.Count - 1;
			}
		}
	}

	/// <summary>
	/// Clears twelve area-type radio buttons.
	/// </summary>
	private void UncheckAreaTypes()
	{
		Antenna200RadioButton.IsChecked = false;
		RadioOptionSix.IsChecked = false;
		Main200RadioButton.IsChecked = false;
		RadioOptionEight.IsChecked = false;
		RadioOptionNine.IsChecked = false;
		Antenna200ARadioButton.IsChecked = false;
		RadioOptionEleven.IsChecked = false;
		Main200ARadioButton.IsChecked = false;
		RadioOptionThirteen.IsChecked = false;
		RadioOptionFourteen.IsChecked = false;
		Main152RadioButton.IsChecked = false;
		RadioOptionSixteen.IsChecked = false;
	}
}
