/*
 * Manages the menus for the area being edited in a WPF layout designer: area type, border style,
 * microphone location, an area-loss dialog and removal. The same five entries are built twice,
 * once as the area control's own context menu and once appended to a shared area menu.
 * UpdateAreaMenuItem keeps both copies and the AreaModel of the base class's current content
 * control in step. Each Checked handler first changes the model through code 0, 1 or 2 and then
 * calls ApplyAreaChange, which marks the design modified and resets the main window's tabs.
 * Removal records an undo entry, renumbers the remaining areas and trims the shared menu.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Windows.Media;
using AntennaLayout;
using EasyWxDesign;

/// <summary>
/// Works on the base class's GetContentControl, whose Tag is expected to hold an AreaModel and
/// whose Content is a Canvas; other methods read that Canvas's first child as the label TextBlock.
/// </summary>
public sealed class AreaEditor : MenuPanelController
{
	public AreaEditor()
	{
	}

	public List<ContentControl> GetAreaList()
	{
		return this.areaList;
	}

	/// <summary>
	/// The list is kept by reference; removal and renumbering change it in place.
	/// </summary>
	public void SetAreaList(List<ContentControl> value)
	{
		this.areaList = value;
	}

	public Button GetDeleteButton()
	{
		return this.deleteButton;
	}

	public void SetDeleteButton(Button value)
	{
		this.deleteButton = value;
	}

	public MenuItem GetAreaMenu()
	{
		return this.areaMenu;
	}

	/// <summary>
	/// The shared menu is expected to hold one item of its own before BuildAreaSubmenu appends its
	/// separator. That puts the type, border and mic submenus at positions 2, 3 and 4, which is
	/// where UpdateAreaMenuItem looks for them.
	/// </summary>
	public void SetAreaMenu(MenuItem value)
	{
		this.areaMenu = value;
	}

	public Button GetEditButton()
	{
		return this.editButton;
	}

	public void SetEditButton(Button value)
	{
		this.editButton = value;
	}

	public Button GetCopyButton()
	{
		return this.copyButton;
	}

	public void SetCopyButton(Button value)
	{
		this.copyButton = value;
	}

	public Button GetMoveButton()
	{
		return this.moveButton;
	}

	public void SetMoveButton(Button value)
	{
		this.moveButton = value;
	}

	/// <summary>
	/// Top-level order is fixed because other methods find entries by position: 0 type, 1 border, 2
	/// mic location, 3 area loss, 4 remove. Each checkable item is synced from the model with a
	/// code from 3 to 13 before its Checked handler is attached, so setting IsChecked while
	/// building triggers no change.
	/// </summary>
	public ContextMenu CreateAreaContextMenu()
	{
		ContextMenu contextMenu = new ContextMenu();
		MenuItem menuItem = new MenuItem();
		menuItem.Header = DesignState.LookupResource(StringResolver.Resolve(1491299611));
		MenuItem menuItem2 = new MenuItem();
		menuItem2.Header = DesignState.LookupResource(StringResolver.Resolve(1491299331));
		this.UpdateAreaMenuItem(menuItem2, 12);
		menuItem2.Checked += this.OnAreaTypeChecked;
		menuItem2.Click += this.OnMenuItemClick;
		menuItem.Items.Add(menuItem2);
		// Outside the CN language the type submenu holds only its first entry.
		if (DesignState.GetLanguage() == DesignState.Language.CN)
		{
			menuItem2 = new MenuItem();
			menuItem2.Header = DesignState.LookupResource(StringResolver.Resolve(1491299376));
			this.UpdateAreaMenuItem(menuItem2, 3);
			menuItem2.Checked += this.OnAreaTypeChecked;
			menuItem2.Click += this.OnMenuItemClick;
			menuItem.Items.Add(menuItem2);
			menuItem2 = new MenuItem();
			menuItem2.Header = DesignState.LookupResource(StringResolver.Resolve(1491299361));
			this.UpdateAreaMenuItem(menuItem2, 13);
			menuItem2.Checked += this.OnAreaTypeChecked;
			menuItem2.Click += this.OnMenuItemClick;
			menuItem.Items.Add(menuItem2);
			menuItem2 = new MenuItem();
			menuItem2.Header = DesignState.LookupResource(StringResolver.Resolve(1491299414));
			this.UpdateAreaMenuItem(menuItem2, 4);
			menuItem2.Checked += this.OnAreaTypeChecked;
			menuItem2.Click += this.OnMenuItemClick;
			menuItem.Items.Add(menuItem2);
		}
		contextMenu.Items.Add(menuItem);
		menuItem = new MenuItem();
		menuItem.Header = DesignState.LookupResource(StringResolver.Resolve(1491299592));
		menuItem2 = new MenuItem();
		menuItem2.Header = DesignState.LookupResource(StringResolver.Resolve(1491299399));
		// Code 6 hides this second border item whenever the area type is SR100.
		this.UpdateAreaMenuItem(menuItem2, 5);
		menuItem2.Checked += this.OnBorderChecked;
		menuItem2.Click += this.OnMenuItemClick;
		menuItem.Items.Add(menuItem2);
		menuItem2 = new MenuItem();
		menuItem2.Header = DesignState.LookupResource(StringResolver.Resolve(1491299444));
		this.UpdateAreaMenuItem(menuItem2, 6);
		menuItem2.Checked += this.OnBorderChecked;
		menuItem2.Click += this.OnMenuItemClick;
		menuItem.Items.Add(menuItem2);
		contextMenu.Items.Add(menuItem);
		menuItem = new MenuItem();
		menuItem.Header = DesignState.LookupResource(StringResolver.Resolve(1491299641));
		menuItem2 = new MenuItem();
		menuItem2.Header = DesignState.LookupResource(StringResolver.Resolve(1491299429));
		// Codes 7 to 11 mark these five items against All, Top, Bottom, Right and Left in this
		// order.
		this.UpdateAreaMenuItem(menuItem2, 7);
		menuItem2.Checked += this.OnMicLocationChecked;
		menuItem2.Click += this.OnMenuItemClick;
		menuItem.Items.Add(menuItem2);
		menuItem2 = new MenuItem();
		menuItem2.Header = DesignState.LookupResource(StringResolver.Resolve(1491299738));
		this.UpdateAreaMenuItem(menuItem2, 8);
		menuItem2.Checked += this.OnMicLocationChecked;
		menuItem2.Click += this.OnMenuItemClick;
		menuItem.Items.Add(menuItem2);
		menuItem2 = new MenuItem();
		menuItem2.Header = DesignState.LookupResource(StringResolver.Resolve(1491299723));
		this.UpdateAreaMenuItem(menuItem2, 9);
		menuItem2.Checked += this.OnMicLocationChecked;
		menuItem2.Click += this.OnMenuItemClick;
		menuItem.Items.Add(menuItem2);
		menuItem2 = new MenuItem();
		menuItem2.Header = DesignState.LookupResource(StringResolver.Resolve(1491299768));
		this.UpdateAreaMenuItem(menuItem2, 10);
		menuItem2.Checked += this.OnMicLocationChecked;
		menuItem2.Click += this.OnMenuItemClick;
		menuItem.Items.Add(menuItem2);
		menuItem2 = new MenuItem();
		menuItem2.Header = DesignState.LookupResource(StringResolver.Resolve(1491299753));
		this.UpdateAreaMenuItem(menuItem2, 11);
		menuItem2.Checked += this.OnMicLocationChecked;
		menuItem2.Click += this.OnMenuItemClick;
		menuItem.Items.Add(menuItem2);
		contextMenu.Items.Add(menuItem);
		menuItem = new MenuItem();
		menuItem.Header = DesignState.LookupResource(StringResolver.Resolve(1491299630));
		// Area loss and remove are plain actions, so they get no initial sync.
		menuItem.Click += this.OnAreaLossClick;
		contextMenu.Items.Add(menuItem);
		menuItem = new MenuItem();
		menuItem.Header = DesignState.LookupResource(StringResolver.Resolve(1491299029));
		menuItem.Click += this.OnRemoveAreaClick;
		contextMenu.Items.Add(menuItem);
		return contextMenu;
	}

	/// <summary>
	/// Appends the same entries as CreateAreaContextMenu, led by a Separator, to an existing menu;
	/// when that menu already holds one item, the entries land at positions 2 to 6.
	/// </summary>
	public void BuildAreaSubmenu(MenuItem parent)
	{
		parent.Items.Add(new Separator());
		MenuItem menuItem2 = new MenuItem();
		menuItem2.Header = DesignState.LookupResource(StringResolver.Resolve(1491299611));
		MenuItem menuItem3 = new MenuItem();
		menuItem3.Header = DesignState.LookupResource(StringResolver.Resolve(1491299331));
		this.UpdateAreaMenuItem(menuItem3, 12);
		menuItem3.Checked += this.OnAreaTypeChecked;
		menuItem3.Click += this.OnMenuItemClick;
		menuItem2.Items.Add(menuItem3);
		if (DesignState.GetLanguage() == DesignState.Language.CN)
		{
			menuItem3 = new MenuItem();
			menuItem3.Header = DesignState.LookupResource(StringResolver.Resolve(1491299376));
			this.UpdateAreaMenuItem(menuItem3, 3);
			menuItem3.Checked += this.OnAreaTypeChecked;
			menuItem3.Click += this.OnMenuItemClick;
			menuItem2.Items.Add(menuItem3);
			menuItem3 = new MenuItem();
			menuItem3.Header = DesignState.LookupResource(StringResolver.Resolve(1491299361));
			this.UpdateAreaMenuItem(menuItem3, 13);
			menuItem3.Checked += this.OnAreaTypeChecked;
			menuItem3.Click += this.OnMenuItemClick;
			menuItem2.Items.Add(menuItem3);
			menuItem3 = new MenuItem();
			menuItem3.Header = DesignState.LookupResource(StringResolver.Resolve(1491299414));
			this.UpdateAreaMenuItem(menuItem3, 4);
			menuItem3.Checked += this.OnAreaTypeChecked;
			menuItem3.Click += this.OnMenuItemClick;
			menuItem2.Items.Add(menuItem3);
		}
		parent.Items.Add(menuItem2);
		menuItem2 = new MenuItem();
		menuItem2.Header = DesignState.LookupResource(StringResolver.Resolve(1491299592));
		menuItem3 = new MenuItem();
		menuItem3.Header = DesignState.LookupResource(StringResolver.Resolve(1491299399));
		this.UpdateAreaMenuItem(menuItem3, 5);
		menuItem3.Checked += this.OnBorderChecked;
		menuItem3.Click += this.OnMenuItemClick;
		menuItem2.Items.Add(menuItem3);
		menuItem3 = new MenuItem();
		menuItem3.Header = DesignState.LookupResource(StringResolver.Resolve(1491299444));
		this.UpdateAreaMenuItem(menuItem3, 6);
		menuItem3.Checked += this.OnBorderChecked;
		menuItem3.Click += this.OnMenuItemClick;
		menuItem2.Items.Add(menuItem3);
		parent.Items.Add(menuItem2);
		menuItem2 = new MenuItem();
		menuItem2.Header = DesignState.LookupResource(StringResolver.Resolve(1491299641));
		menuItem3 = new MenuItem();
		menuItem3.Header = DesignState.LookupResource(StringResolver.Resolve(1491299429));
		this.UpdateAreaMenuItem(menuItem3, 7);
		menuItem3.Checked += this.OnMicLocationChecked;
		menuItem3.Click += this.OnMenuItemClick;
		menuItem2.Items.Add(menuItem3);
		menuItem3 = new MenuItem();
		menuItem3.Header = DesignState.LookupResource(StringResolver.Resolve(1491299738));
		this.UpdateAreaMenuItem(menuItem3, 8);
		menuItem3.Checked += this.OnMicLocationChecked;
		menuItem3.Click += this.OnMenuItemClick;
		menuItem2.Items.Add(menuItem3);
		menuItem3 = new MenuItem();
		menuItem3.Header = DesignState.LookupResource(StringResolver.Resolve(1491299723));
		this.UpdateAreaMenuItem(menuItem3, 9);
		menuItem3.Checked += this.OnMicLocationChecked;
		menuItem3.Click += this.OnMenuItemClick;
		menuItem2.Items.Add(menuItem3);
		menuItem3 = new MenuItem();
		menuItem3.Header = DesignState.LookupResource(StringResolver.Resolve(1491299768));
		this.UpdateAreaMenuItem(menuItem3, 10);
		menuItem3.Checked += this.OnMicLocationChecked;
		menuItem3.Click += this.OnMenuItemClick;
		menuItem2.Items.Add(menuItem3);
		menuItem3 = new MenuItem();
		menuItem3.Header = DesignState.LookupResource(StringResolver.Resolve(1491299753));
		this.UpdateAreaMenuItem(menuItem3, 11);
		menuItem3.Checked += this.OnMicLocationChecked;
		menuItem3.Click += this.OnMenuItemClick;
		menuItem2.Items.Add(menuItem3);
		parent.Items.Add(menuItem2);
		menuItem2 = new MenuItem();
		menuItem2.Header = DesignState.LookupResource(StringResolver.Resolve(1491299630));
		menuItem2.Click += this.OnAreaLossClick;
		parent.Items.Add(menuItem2);
		menuItem2 = new MenuItem();
		menuItem2.Header = DesignState.LookupResource(StringResolver.Resolve(1491299029));
		menuItem2.Click += this.OnRemoveAreaClick;
		parent.Items.Add(menuItem2);
	}

	/// <summary>
	/// Codes 0, 1 and 2 apply the clicked item's choice to the AreaModel and then refresh the
	/// matching items in the other menu copy. Codes 3 to 13 only set one item's check mark or
	/// visibility from the model. Nothing happens when there is no current control, no Tag, or a
	/// Tag that is not an AreaModel. The mirror refresh runs only when the shared menu holds three
	/// or more items.
	/// </summary>
	private void UpdateAreaMenuItem(object sender, int subItemIndex)
	{
		if (base.GetContentControl() != null && base.GetContentControl().Tag != null)
		{
			AreaModel areaModel = base.GetContentControl().Tag as AreaModel;
			if (areaModel == null)
			{
				return;
			}
			MenuItem menuItem = sender as MenuItem;
			switch (subItemIndex)
			{
			// The item's index in its submenu picks type and background: in the CN layout
			// positions 0 to 3 give SR200A, SR200, SR152 and SR100, and any index of 3 or more
			// gives SR100.
			case 0:
			{
				Canvas canvas = base.GetContentControl().Content as Canvas;
				// Keeps only child 0, which other methods read as the label, so a type change
				// drops every item placed in the area.
				for (int i = canvas.Children.Count - 1; i > 0; i--)
				{
					canvas.Children.RemoveAt(i);
				}
				DesignState.AreaType? areaType = areaModel.AreaType;
				DesignState.AreaType value = DesignState.AreaType.SR100;
				// Records whether the area was SR100 before this change; below, leaving SR100
				// resets the border choice, since that type hides the bordered option.
				bool flag = (areaType.GetValueOrDefault() == value) && areaType.HasValue;
				int num = (menuItem.Parent as MenuItem).Items.IndexOf(menuItem);
				if (num == 0)
				{
					areaModel.AreaType = new DesignState.AreaType?(DesignState.AreaType.SR200A);
					base.GetContentControl().Background = Brushes.Aquamarine;
				}
				else if (num == 1)
				{
					areaModel.AreaType = new DesignState.AreaType?(DesignState.AreaType.SR200);
					base.GetContentControl().Background = new SolidColorBrush(Color.FromRgb(120, 120, 222));
				}
				else if (num == 2)
				{
					areaModel.AreaType = new DesignState.AreaType?(DesignState.AreaType.SR152);
					base.GetContentControl().Background = Brushes.Plum;
				}
				else
				{
					areaModel.AreaType = new DesignState.AreaType?(DesignState.AreaType.SR100);
					base.GetContentControl().Background = new SolidColorBrush(Color.FromRgb(byte.MaxValue, 204, 153));
				}
				// Finds the border submenu in the same copy as the clicked item: top-level index 1
				// in the context menu, index 3 in the shared menu.
				ContextMenu contextMenu = (menuItem.Parent as MenuItem).Parent as ContextMenu;
				MenuItem menuItem2;
				if (contextMenu != null)
				{
					menuItem2 = (contextMenu.Items[1] as MenuItem);
				}
				else
				{
					menuItem2 = (((menuItem.Parent as MenuItem).Parent as MenuItem).Items[3] as MenuItem);
				}
				areaType = areaModel.AreaType;
				value = DesignState.AreaType.SR100;
				if (areaType.GetValueOrDefault() == value && areaType.HasValue)
				{
					(menuItem2.Items[1] as MenuItem).Visibility = Visibility.Collapsed;
				}
				else
				{
					(menuItem2.Items[1] as MenuItem).Visibility = Visibility.Visible;
				}
				// Coming from SR100, border item 0 is applied through code 1, which sets IsBorder
				// to false and syncs the other copy.
				if (flag)
				{
					this.UncheckSiblings(menuItem2.Items[0] as MenuItem);
					this.UpdateAreaMenuItem(menuItem2.Items[0] as MenuItem, 1);
				}
				// Repeats the type check marks and border rules on the other copy. If a mirror
				// item flips from unchecked to checked here, its own Checked handler runs and
				// applies the same type from that copy; items whose state does not change raise no
				// Checked event.
				if (this.GetAreaMenu().Items.Count >= 3)
				{
					// Clicked in the context menu: refresh the shared menu's type items at
					// position 2 and take its border submenu at position 3.
					if (contextMenu != null)
					{
						menuItem2 = (this.GetAreaMenu().Items[3] as MenuItem);
						this.UpdateAreaMenuItem((this.GetAreaMenu().Items[2] as MenuItem).Items[0] as MenuItem, 12);
						// Items 1 to 3 of the type submenu exist only in the CN layout.
						if (DesignState.GetLanguage() == DesignState.Language.CN)
						{
							this.UpdateAreaMenuItem((this.GetAreaMenu().Items[2] as MenuItem).Items[1] as MenuItem, 3);
							this.UpdateAreaMenuItem((this.GetAreaMenu().Items[2] as MenuItem).Items[2] as MenuItem, 13);
							this.UpdateAreaMenuItem((this.GetAreaMenu().Items[2] as MenuItem).Items[3] as MenuItem, 4);
						}
					}
					else
					{
						// Clicked in the shared menu: refresh the area's own context menu instead,
						// with type at 0 and border at 1.
						menuItem2 = (base.GetContentControl().ContextMenu.Items[1] as MenuItem);
						this.UpdateAreaMenuItem((base.GetContentControl().ContextMenu.Items[0] as MenuItem).Items[0] as MenuItem, 12);
						if (DesignState.GetLanguage() == DesignState.Language.CN)
						{
							this.UpdateAreaMenuItem((base.GetContentControl().ContextMenu.Items[0] as MenuItem).Items[1] as MenuItem, 3);
							this.UpdateAreaMenuItem((base.GetContentControl().ContextMenu.Items[0] as MenuItem).Items[2] as MenuItem, 13);
							this.UpdateAreaMenuItem((base.GetContentControl().ContextMenu.Items[0] as MenuItem).Items[3] as MenuItem, 4);
						}
					}
					areaType = areaModel.AreaType;
					value = DesignState.AreaType.SR100;
					if (areaType.GetValueOrDefault() == value && areaType.HasValue)
					{
						(menuItem2.Items[1] as MenuItem).Visibility = Visibility.Collapsed;
					}
					else
					{
						(menuItem2.Items[1] as MenuItem).Visibility = Visibility.Visible;
					}
					if (flag)
					{
						this.UncheckSiblings(menuItem2.Items[0] as MenuItem);
						this.UpdateAreaMenuItem(menuItem2.Items[0] as MenuItem, 1);
					}
				}
				break;
			}
			// Item index 1 means bordered; any other index means not bordered.
			case 1:
				areaModel.IsBorder = ((menuItem.Parent as MenuItem).Items.IndexOf(menuItem) == 1);
				menuItem.IsChecked = true;
				if (this.GetAreaMenu().Items.Count >= 3)
				{
					// Which kind of object holds the item's submenu tells which copy was clicked;
					// the two border items of the other copy are then re-synced.
					if ((menuItem.Parent as MenuItem).Parent is ContextMenu)
					{
						this.UpdateAreaMenuItem(((this.GetAreaMenu().Items[3] as MenuItem).Items[0] as MenuItem), 5);
						this.UpdateAreaMenuItem(((this.GetAreaMenu().Items[3] as MenuItem).Items[1] as MenuItem), 6);
					}
					else
					{
						this.UpdateAreaMenuItem(((base.GetContentControl().ContextMenu.Items[1] as MenuItem).Items[0] as MenuItem), 5);
						this.UpdateAreaMenuItem(((base.GetContentControl().ContextMenu.Items[1] as MenuItem).Items[1] as MenuItem), 6);
					}
					// The label swaps one looked-up word for the other to match IsBorder. Like the
					// mirror refresh, this runs only when the shared menu holds three or more
					// items.
					Canvas canvas2 = base.GetContentControl().Content as Canvas;
					if (canvas2 != null && canvas2.Children.Count > 0)
					{
						TextBlock textBlock = canvas2.Children[0] as TextBlock;
						if (textBlock != null)
						{
							if (areaModel.IsBorder)
							{
								textBlock.Text = textBlock.Text.Replace(DesignState.LookupResource(StringResolver.Resolve(1491299679)), DesignState.LookupResource(StringResolver.Resolve(1491299660)));
							}
							else
							{
								textBlock.Text = textBlock.Text.Replace(DesignState.LookupResource(StringResolver.Resolve(1491299660)), DesignState.LookupResource(StringResolver.Resolve(1491299679)));
							}
						}
					}
				}
				break;
			case 2:
				// The index is cast directly, so item n stores the MicLocation whose numeric value
				// is n, and the builders' item order must match that enum.
				areaModel.MicLocation = (DesignState.MicLocation)(menuItem.Parent as MenuItem).Items.IndexOf(menuItem);
				// Re-syncs all five mic items of the other copy: position 4 in the shared menu,
				// position 2 in the context menu.
				if (this.GetAreaMenu().Items.Count >= 3)
				{
					if ((menuItem.Parent as MenuItem).Parent is ContextMenu)
					{
						this.UpdateAreaMenuItem(((this.GetAreaMenu().Items[4] as MenuItem).Items[0] as MenuItem), 7);
						this.UpdateAreaMenuItem(((this.GetAreaMenu().Items[4] as MenuItem).Items[1] as MenuItem), 8);
						this.UpdateAreaMenuItem(((this.GetAreaMenu().Items[4] as MenuItem).Items[2] as MenuItem), 9);
						this.UpdateAreaMenuItem(((this.GetAreaMenu().Items[4] as MenuItem).Items[3] as MenuItem), 10);
						this.UpdateAreaMenuItem(((this.GetAreaMenu().Items[4] as MenuItem).Items[4] as MenuItem), 11);
					}
					else
					{
						this.UpdateAreaMenuItem(((base.GetContentControl().ContextMenu.Items[2] as MenuItem).Items[0] as MenuItem), 7);
						this.UpdateAreaMenuItem(((base.GetContentControl().ContextMenu.Items[2] as MenuItem).Items[1] as MenuItem), 8);
						this.UpdateAreaMenuItem(((base.GetContentControl().ContextMenu.Items[2] as MenuItem).Items[2] as MenuItem), 9);
						this.UpdateAreaMenuItem(((base.GetContentControl().ContextMenu.Items[2] as MenuItem).Items[3] as MenuItem), 10);
						this.UpdateAreaMenuItem(((base.GetContentControl().ContextMenu.Items[2] as MenuItem).Items[4] as MenuItem), 11);
					}
				}
				break;
			case 3:
			{
				MenuItem menuItem3 = menuItem;
				DesignState.AreaType? areaType = areaModel.AreaType;
				DesignState.AreaType value = DesignState.AreaType.SR200;
				menuItem3.IsChecked = (areaType.GetValueOrDefault() == value && areaType.HasValue);
				break;
			}
			case 4:
			{
				MenuItem menuItem4 = menuItem;
				DesignState.AreaType? areaType = areaModel.AreaType;
				DesignState.AreaType value = DesignState.AreaType.SR100;
				menuItem4.IsChecked = (areaType.GetValueOrDefault() == value && areaType.HasValue);
				break;
			}
			// Codes 5 and 6 are complements, so exactly one border item ends up checked.
			case 5:
				menuItem.IsChecked = !areaModel.IsBorder;
				break;
			case 6:
			{
				menuItem.IsChecked = areaModel.IsBorder;
				DesignState.AreaType? areaType = areaModel.AreaType;
				DesignState.AreaType value = DesignState.AreaType.SR100;
				// Same SR100 visibility rule that code 0 applies after a type change.
				if (areaType.GetValueOrDefault() == value && areaType.HasValue)
				{
					menuItem.Visibility = Visibility.Collapsed;
				}
				else
				{
					menuItem.Visibility = Visibility.Visible;
				}
				break;
			}
			case 7:
				menuItem.IsChecked = (areaModel.MicLocation == DesignState.MicLocation.All);
				break;
			case 8:
				menuItem.IsChecked = (areaModel.MicLocation == DesignState.MicLocation.Top);
				break;
			case 9:
				menuItem.IsChecked = (areaModel.MicLocation == DesignState.MicLocation.Bottom);
				break;
			case 10:
				menuItem.IsChecked = (areaModel.MicLocation == DesignState.MicLocation.Right);
				break;
			case 11:
				menuItem.IsChecked = (areaModel.MicLocation == DesignState.MicLocation.Left);
				break;
			case 12:
			{
				MenuItem menuItem5 = menuItem;
				DesignState.AreaType? areaType = areaModel.AreaType;
				DesignState.AreaType value = DesignState.AreaType.SR200A;
				menuItem5.IsChecked = (areaType.GetValueOrDefault() == value && areaType.HasValue);
				break;
			}
			case 13:
			{
				MenuItem menuItem6 = menuItem;
				DesignState.AreaType? areaType = areaModel.AreaType;
				DesignState.AreaType value = DesignState.AreaType.SR152;
				menuItem6.IsChecked = (areaType.GetValueOrDefault() == value && areaType.HasValue);
				break;
			}
			}
		}
	}

	/// <summary>
	/// Runs when a type item becomes checked. Any exception from the menu walk or the main window
	/// goes to a message box instead of propagating; the two handlers below follow the same
	/// pattern.
	/// </summary>
	private void OnAreaTypeChecked(object sender, RoutedEventArgs e)
	{
		try
		{
			this.UpdateAreaMenuItem(sender, 0);
			this.ApplyAreaChange();
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.ToString());
		}
	}

	private void OnBorderChecked(object sender, RoutedEventArgs e)
	{
		try
		{
			this.UpdateAreaMenuItem(sender, 1);
			this.ApplyAreaChange();
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.ToString());
		}
	}

	private void OnMicLocationChecked(object sender, RoutedEventArgs e)
	{
		try
		{
			this.UpdateAreaMenuItem(sender, 2);
			this.ApplyAreaChange();
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.ToString());
		}
	}

	private void OnAreaLossClick(object sender, RoutedEventArgs e)
	{
		bool flag = true;
		try
		{
			AreaLossDialog areaLossDialog = new AreaLossDialog();
			areaLossDialog.SetTarget(base.GetContentControl());
			areaLossDialog.Owner = (Window)DesignState.GetSelectedItem();
			// ShowDialog returns a nullable bool, so only an explicit true applies the change;
			// false or null leaves the design unmarked. The Owner cast throws if the selected item
			// is not a Window, and the catch shows that error.
			if (areaLossDialog.ShowDialog() == flag)
			{
				this.ApplyAreaChange();
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.ToString());
		}
	}

	/// <summary>
	/// The current control still refers to the removed area throughout, which is what the undo
	/// entry captures.
	/// </summary>
	public void OnRemoveAreaClick(object sender, RoutedEventArgs e)
	{
		try
		{
			this.GetAreaList().Remove(base.GetContentControl());
			(Window.GetWindow(this.GetAreaMenu()) as MainWindow).SetMarkers(this.GetAreaList());
			RevokeModel item = new RevokeModel
			{
				IsArea = true,
				IsMove = false,
				AreaID = (base.GetContentControl().Tag as AreaModel).ID,
				AreaNumber = (base.GetContentControl().Tag as AreaModel).Number,
				RemovedControl = base.GetContentControl(),
				Left = Canvas.GetLeft(base.GetContentControl()),
				Top = double.IsNaN(Canvas.GetTop(base.GetContentControl())) ? VisualTreeHelper.GetOffset(base.GetContentControl()).Y : Canvas.GetTop(base.GetContentControl())
			};
			DesignState.RevokeStack.Push(item);
			// The delete button is disabled once no area remains; nothing here enables it again.
			if (this.GetAreaList().Count == 0)
			{
				this.GetDeleteButton().IsEnabled = false;
			}
			this.OnClearClick(sender, e);
			// Renumbers the remaining areas to their 1-based list position. Removing area 2 of 1,
			// 2, 3 leaves numbers 1 and 3; the second becomes 2 and its label is rewritten. Areas
			// whose number already matches keep their label untouched.
			for (int i = 0; i < this.GetAreaList().Count; i++)
			{
				AreaModel areaModel = this.GetAreaList()[i].Tag as AreaModel;
				if (areaModel.Number != i + 1)
				{
					areaModel.Number = i + 1;
					Canvas canvas = this.GetAreaList()[i].Content as Canvas;
					if (canvas != null && canvas.Children.Count > 0)
					{
						TextBlock textBlock = canvas.Children[0] as TextBlock;
						if (textBlock != null)
						{
							if (!areaModel.IsBorder)
							{
								TextBlock textBlock2 = textBlock;
								textBlock2.Text = DesignState.LookupResource(StringResolver.Resolve(1491299709)) + areaModel.Number.ToString();
							}
							else
							{
								TextBlock textBlock3 = textBlock;
								textBlock3.Text = DesignState.LookupResource(StringResolver.Resolve(1491299709)) + areaModel.Number.ToString();
							}
						}
					}
				}
			}
			// Drops every shared-menu item after index 0, including the separator and the area
			// entries BuildAreaSubmenu appended, so only the menu's own first item remains.
			if (this.GetAreaMenu().Items.Count > 1)
			{
				int j = this.GetAreaMenu().Items.Count - 1;
				while (j > 0)
				{
					this.GetAreaMenu().Items.RemoveAt(j);
					j--;
				}
			}
			this.ApplyAreaChange();
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.ToString());
		}
	}

	/// <summary>
	/// Follow-up to every change: returns the main window to its first tab, disables the antenna,
	/// area and export tabs, and sets DesignState.IsModified. This method can only disable buttons,
	/// never enable them.
	/// </summary>
	private void ApplyAreaChange()
	{
		MainWindow mainWindow = Window.GetWindow(this.GetAreaMenu()) as MainWindow;
		mainWindow.SelectTab(0);
		mainWindow.AntennaTab.IsEnabled = false;
		mainWindow.AreaTab.IsEnabled = false;
		mainWindow.ExportTab.IsEnabled = false;
		DesignState.IsModified = true;
		// Counts ContentControl children across all area canvases, so every area's Content must be
		// a Canvas. With zero, including when no areas are left, edit, copy and move are disabled.
		int num = 0;
		foreach (ContentControl contentControl in this.GetAreaList())
		{
			foreach (object child in (contentControl.Content as Canvas).Children)
			{
				if (child is ContentControl)
				{
					num++;
				}
			}
		}
		if (num == 0)
		{
			this.GetEditButton().IsEnabled = false;
			this.GetCopyButton().IsEnabled = false;
			this.GetMoveButton().IsEnabled = false;
		}
	}

	/// <summary>
	/// Every area control in the design; list order sets the numbers assigned when an area is
	/// removed.
	/// </summary>
	private List<ContentControl> areaList;

	/// <summary>
	/// Disabled when the last area is removed.
	/// </summary>
	private Button deleteButton;

	/// <summary>
	/// Receives the second copy of the area entries; it is also used to find the main window.
	/// </summary>
	private MenuItem areaMenu;

	/// <summary>
	/// Edit, copy and move are disabled together by ApplyAreaChange when no area holds any placed
	/// control.
	/// </summary>
	private Button editButton;

	private Button copyButton;

	private Button moveButton;
}
