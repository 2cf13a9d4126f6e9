using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using AreaType = EasyWxDesign.Common.AreaType;
using AntennaType = EasyWxDesign.Common.AntennaType;
using PowerSR100 = EasyWxDesign.Common.PowerSR100;
using PowerSR200 = EasyWxDesign.Common.PowerSR200;

namespace EasyWxDesign;

public sealed class AntennaMenu : BaseMenu
{
	private ContentControl _areaControl;

	private Button _editButton;

	private Button _moveButton;

	private Button _deleteButton;

	private Canvas _areaCanvas;

	private MenuItem _antennaMenuItem;

	private bool _suppressRefresh;

	private bool _isLocked;

	public ContentControl ParentControl
	{
		get
		{
			return _areaControl;
		}
		set
		{
			_areaControl = value;
		}
	}

	public Button BtnAnttenaOK
	{
		get
		{
			return _editButton;
		}
		set
		{
			_editButton = value;
		}
	}

	public Button btnShowHideCoverArea
	{
		get
		{
			return _moveButton;
		}
		set
		{
			_moveButton = value;
		}
	}

	public Button btnShowHideCoverArea1
	{
		get
		{
			return _deleteButton;
		}
		set
		{
			_deleteButton = value;
		}
	}

	public Canvas CanvasAntenna
	{
		get
		{
			return _areaCanvas;
		}
		set
		{
			_areaCanvas = value;
		}
	}

	public MenuItem MainMenu
	{
		get
		{
			return _antennaMenuItem;
		}
		set
		{
			_antennaMenuItem = value;
		}
	}

	public bool IsCreateAntenna
	{
		get
		{
			return _suppressRefresh;
		}
		set
		{
			_suppressRefresh = value;
		}
	}

	public bool IsCreateMenu
	{
		get
		{
			return _isLocked;
		}
		set
		{
			_isLocked = value;
		}
	}

	public AntennaMenu()
	{
	}

	public ContextMenu CreateAntennaMenu()
	{
		ContextMenu contextMenu = new ContextMenu();
		MenuItem item2 = new MenuItem();
		MenuItem item = new MenuItem();
		AreaModel areaModel = ParentControl.Tag as AreaModel;
		item2.Header = Common.GetWord(StringResolver.Resolve(1491298622));
		// SR200 and SR200A areas get the long mode list, while SR152 and SR100 each get three
		// items. The item order must match the index mapping in ApplySelection case 0 and in
		// ChangeAntennaType.
		if (areaModel.AreaType != AreaType.SR100 && areaModel.AreaType != AreaType.SR152)
		{
			item.Header = ((areaModel.AreaType == AreaType.SR200) ? Common.GetWord(StringResolver.Resolve(1491298457)) : Common.GetWord(StringResolver.Resolve(1491298607)));
			item.Checked += new RoutedEventHandler(OnModeItemChecked);
			item.Click += new RoutedEventHandler(OnModeItemClick);
			item2.Items.Add(item);
			item = new MenuItem();
			item.Header = ((areaModel.AreaType == AreaType.SR200) ? Common.GetWord(StringResolver.Resolve(1491298446)) : Common.GetWord(StringResolver.Resolve(1491298652)));
			item.Checked += new RoutedEventHandler(OnModeItemChecked);
			item.Click += new RoutedEventHandler(OnModeItemClick);
			item2.Items.Add(item);
			item = new MenuItem();
			item.Header = ((areaModel.AreaType == AreaType.SR200) ? Common.GetWord(StringResolver.Resolve(1491298495)) : Common.GetWord(StringResolver.Resolve(1491298637)));
			item.Checked += new RoutedEventHandler(OnModeItemChecked);
			item.Click += new RoutedEventHandler(OnModeItemClick);
			item2.Items.Add(item);
			// The Sync mode item exists only in languages other than English, which shifts later
			// indices by one in English.
			if (Common.ToolLanguage != Common.Language.EN)
			{
				item = new MenuItem();
				item.Header = ((areaModel.AreaType == AreaType.SR200) ? Common.GetWord(StringResolver.Resolve(1491298476)) : Common.GetWord(StringResolver.Resolve(1491298626)));
				item.Checked += new RoutedEventHandler(OnModeItemChecked);
				item.Click += new RoutedEventHandler(OnModeItemClick);
				item2.Items.Add(item);
			}
			item = new MenuItem();
			item.Header = ((areaModel.AreaType == AreaType.SR200) ? Common.GetWord(StringResolver.Resolve(1491298525)) : Common.GetWord(StringResolver.Resolve(1491298675)));
			item.Checked += new RoutedEventHandler(OnModeItemChecked);
			item.Click += new RoutedEventHandler(OnModeItemClick);
			item2.Items.Add(item);
			// The four A-variant modes, at indices 5 to 8, appear only for SR200A areas in
			// languages other than English.
			if (areaModel.AreaType == AreaType.SR200A && Common.ToolLanguage != Common.Language.EN)
			{
				item = new MenuItem();
				item.Header = Common.GetWord(StringResolver.Resolve(1491298656));
				item.Checked += new RoutedEventHandler(OnModeItemChecked);
				item.Click += new RoutedEventHandler(OnModeItemClick);
				item2.Items.Add(item);
				item = new MenuItem();
				item.Header = Common.GetWord(StringResolver.Resolve(1491298961));
				item.Checked += new RoutedEventHandler(OnModeItemChecked);
				item.Click += new RoutedEventHandler(OnModeItemClick);
				item2.Items.Add(item);
				item = new MenuItem();
				item.Header = Common.GetWord(StringResolver.Resolve(1491298950));
				item.Checked += new RoutedEventHandler(OnModeItemChecked);
				item.Click += new RoutedEventHandler(OnModeItemClick);
				item2.Items.Add(item);
				item = new MenuItem();
				item.Header = Common.GetWord(StringResolver.Resolve(1491298999));
				item.Checked += new RoutedEventHandler(OnModeItemChecked);
				item.Click += new RoutedEventHandler(OnModeItemClick);
				item2.Items.Add(item);
			}
		}
		else if (areaModel.AreaType == AreaType.SR152)
		{
			item = new MenuItem();
			item.Header = Common.GetWord(StringResolver.Resolve(1491298529));
			item.Checked += new RoutedEventHandler(OnModeItemChecked);
			item.Click += new RoutedEventHandler(OnModeItemClick);
			item2.Items.Add(item);
			item = new MenuItem();
			item.Header = Common.GetWord(StringResolver.Resolve(1491298326));
			item.Checked += new RoutedEventHandler(OnModeItemChecked);
			item.Click += new RoutedEventHandler(OnModeItemClick);
			item2.Items.Add(item);
			item = new MenuItem();
			item.Header = Common.GetWord(StringResolver.Resolve(1491298311));
			item.Checked += new RoutedEventHandler(OnModeItemChecked);
			item.Click += new RoutedEventHandler(OnModeItemClick);
			item2.Items.Add(item);
		}
		else
		{
			item = new MenuItem();
			item.Header = Common.GetWord(StringResolver.Resolve(1491298514));
			item.Checked += new RoutedEventHandler(OnModeItemChecked);
			item.Click += new RoutedEventHandler(OnModeItemClick);
			item2.Items.Add(item);
			item = new MenuItem();
			item.Header = Common.GetWord(StringResolver.Resolve(1491298499));
			item.Checked += new RoutedEventHandler(OnModeItemChecked);
			item.Click += new RoutedEventHandler(OnModeItemClick);
			item2.Items.Add(item);
			item = new MenuItem();
			item.Header = Common.GetWord(StringResolver.Resolve(1491298544));
			item.Checked += new RoutedEventHandler(OnModeItemChecked);
			item.Click += new RoutedEventHandler(OnModeItemClick);
			item2.Items.Add(item);
		}
		SelectModeItem(item2);
		contextMenu.Items.Add(item2);
		// Position 1 must be the power submenu, because ChangeAntennaType replaces it with
		// RemoveAt(1) and Insert(1).
		item2 = ((IsSr200Antenna() || IsSr152Antenna()) ? BuildPowerMenu200() : BuildPowerMenu100());
		SelectPowerItem(item2);
		contextMenu.Items.Add(item2);
		item2 = new MenuItem();
		item = new MenuItem();
		item2.Header = Common.GetWord(StringResolver.Resolve(1491298980));
		item.Header = Common.GetWord(StringResolver.Resolve(1491298722));
		item.Click += new RoutedEventHandler(OnAsItemClick);
		item2.Items.Add(item);
		item = new MenuItem();
		item.Header = Common.GetWord(StringResolver.Resolve(1491298733));
		item.Click += new RoutedEventHandler(OnAsItemClick);
		item2.Items.Add(item);
		item2.Items.Add(new Separator());
		item = new MenuItem();
		item.Header = Common.GetWord(StringResolver.Resolve(1491298752));
		item.Click += new RoutedEventHandler(OnAsItemClick);
		item2.Items.Add(item);
		item = new MenuItem();
		item.Header = Common.GetWord(StringResolver.Resolve(1491298771));
		item.Click += new RoutedEventHandler(OnAsItemClick);
		item2.Items.Add(item);
		contextMenu.Items.Add(item2);
		item2 = new MenuItem();
		item2.Header = Common.GetWord(StringResolver.Resolve(1491299029));
		item2.Click += new RoutedEventHandler(Delete_Click);
		contextMenu.Items.Add(item2);
		// Position 2 must be the AS submenu, because ApplySelection cases 5 and 6 read Items[2].
		RefreshItemState(contextMenu.Items[2] as MenuItem);
		return contextMenu;
	}

	/// <summary>
	/// This builds the same four submenus as CreateAntennaMenu, in the same order, under
	/// MainMenu. The two copies are mirrored by index.
	/// </summary>
	public void CreateMainMenu(MenuItem item)
	{
		MenuItem item2 = new MenuItem();
		MenuItem item3 = new MenuItem();
		AreaModel areaModel = ParentControl.Tag as AreaModel;
		item2.Header = Common.GetWord(StringResolver.Resolve(1491298622));
		if (areaModel.AreaType != AreaType.SR100 && areaModel.AreaType != AreaType.SR152)
		{
			item3.Header = ((areaModel.AreaType == AreaType.SR200) ? Common.GetWord(StringResolver.Resolve(1491298457)) : Common.GetWord(StringResolver.Resolve(1491298607)));
			item3.Checked += new RoutedEventHandler(OnModeItemChecked);
			item3.Click += new RoutedEventHandler(OnModeItemClick);
			item2.Items.Add(item3);
			item3 = new MenuItem();
			item3.Header = ((areaModel.AreaType == AreaType.SR200) ? Common.GetWord(StringResolver.Resolve(1491298446)) : Common.GetWord(StringResolver.Resolve(1491298652)));
			item3.Checked += new RoutedEventHandler(OnModeItemChecked);
			item3.Click += new RoutedEventHandler(OnModeItemClick);
			item2.Items.Add(item3);
			item3 = new MenuItem();
			item3.Header = ((areaModel.AreaType == AreaType.SR200) ? Common.GetWord(StringResolver.Resolve(1491298495)) : Common.GetWord(StringResolver.Resolve(1491298637)));
			item3.Checked += new RoutedEventHandler(OnModeItemChecked);
			item3.Click += new RoutedEventHandler(OnModeItemClick);
			item2.Items.Add(item3);
			if (Common.ToolLanguage != Common.Language.EN)
			{
				item3 = new MenuItem();
				item3.Header = ((areaModel.AreaType == AreaType.SR200) ? Common.GetWord(StringResolver.Resolve(1491298476)) : Common.GetWord(StringResolver.Resolve(1491298626)));
				item3.Checked += new RoutedEventHandler(OnModeItemChecked);
				item3.Click += new RoutedEventHandler(OnModeItemClick);
				item2.Items.Add(item3);
			}
			item3 = new MenuItem();
			item3.Header = ((areaModel.AreaType == AreaType.SR200) ? Common.GetWord(StringResolver.Resolve(1491298525)) : Common.GetWord(StringResolver.Resolve(1491298675)));
			item3.Checked += new RoutedEventHandler(OnModeItemChecked);
			item3.Click += new RoutedEventHandler(OnModeItemClick);
			item2.Items.Add(item3);
			if (areaModel.AreaType == AreaType.SR200A && Common.ToolLanguage != Common.Language.EN)
			{
				item3 = new MenuItem();
				item3.Header = Common.GetWord(StringResolver.Resolve(1491298656));
				item3.Checked += new RoutedEventHandler(OnModeItemChecked);
				item3.Click += new RoutedEventHandler(OnModeItemClick);
				item2.Items.Add(item3);
				item3 = new MenuItem();
				item3.Header = Common.GetWord(StringResolver.Resolve(1491298961));
				item3.Checked += new RoutedEventHandler(OnModeItemChecked);
				item3.Click += new RoutedEventHandler(OnModeItemClick);
				item2.Items.Add(item3);
				item3 = new MenuItem();
				item3.Header = Common.GetWord(StringResolver.Resolve(1491298950));
				item3.Checked += new RoutedEventHandler(OnModeItemChecked);
				item3.Click += new RoutedEventHandler(OnModeItemClick);
				item2.Items.Add(item3);
				item3 = new MenuItem();
				item3.Header = Common.GetWord(StringResolver.Resolve(1491298999));
				item3.Checked += new RoutedEventHandler(OnModeItemChecked);
				item3.Click += new RoutedEventHandler(OnModeItemClick);
				item2.Items.Add(item3);
			}
		}
		else if (areaModel.AreaType == AreaType.SR152)
		{
			item3 = new MenuItem();
			item3.Header = Common.GetWord(StringResolver.Resolve(1491298529));
			item3.Checked += new RoutedEventHandler(OnModeItemChecked);
			item3.Click += new RoutedEventHandler(OnModeItemClick);
			item2.Items.Add(item3);
			item3 = new MenuItem();
			item3.Header = Common.GetWord(StringResolver.Resolve(1491298326));
			item3.Checked += new RoutedEventHandler(OnModeItemChecked);
			item3.Click += new RoutedEventHandler(OnModeItemClick);
			item2.Items.Add(item3);
			item3 = new MenuItem();
			item3.Header = Common.GetWord(StringResolver.Resolve(1491298311));
			item3.Checked += new RoutedEventHandler(OnModeItemChecked);
			item3.Click += new RoutedEventHandler(OnModeItemClick);
			item2.Items.Add(item3);
		}
		else
		{
			item3 = new MenuItem();
			item3.Header = Common.GetWord(StringResolver.Resolve(1491298514));
			item3.Checked += new RoutedEventHandler(OnModeItemChecked);
			item3.Click += new RoutedEventHandler(OnModeItemClick);
			item2.Items.Add(item3);
			item3 = new MenuItem();
			item3.Header = Common.GetWord(StringResolver.Resolve(1491298499));
			item3.Checked += new RoutedEventHandler(OnModeItemChecked);
			item3.Click += new RoutedEventHandler(OnModeItemClick);
			item2.Items.Add(item3);
			item3 = new MenuItem();
			item3.Header = Common.GetWord(StringResolver.Resolve(1491298544));
			item3.Checked += new RoutedEventHandler(OnModeItemChecked);
			item3.Click += new RoutedEventHandler(OnModeItemClick);
			item2.Items.Add(item3);
		}
		SelectModeItem(item2);
		item.Items.Add(item2);
		item2 = ((IsSr200Antenna() || IsSr152Antenna()) ? BuildPowerMenu200() : BuildPowerMenu100());
		SelectPowerItem(item2);
		item.Items.Add(item2);
		item2 = new MenuItem();
		item3 = new MenuItem();
		item2.Header = Common.GetWord(StringResolver.Resolve(1491298980));
		item3.Header = Common.GetWord(StringResolver.Resolve(1491298722));
		item3.Click += new RoutedEventHandler(OnAsItemClick);
		item2.Items.Add(item3);
		item3 = new MenuItem();
		item3.Header = Common.GetWord(StringResolver.Resolve(1491298733));
		item3.Click += new RoutedEventHandler(OnAsItemClick);
		item2.Items.Add(item3);
		item2.Items.Add(new Separator());
		item3 = new MenuItem();
		item3.Header = Common.GetWord(StringResolver.Resolve(1491298752));
		item3.Click += new RoutedEventHandler(OnAsItemClick);
		item2.Items.Add(item3);
		item3 = new MenuItem();
		item3.Header = Common.GetWord(StringResolver.Resolve(1491298771));
		item3.Click += new RoutedEventHandler(OnAsItemClick);
		item2.Items.Add(item3);
		item.Items.Add(item2);
		item2 = new MenuItem();
		item2.Header = Common.GetWord(StringResolver.Resolve(1491299029));
		item2.Click += new RoutedEventHandler(Delete_Click);
		item.Items.Add(item2);
		RefreshItemState(item.Items[2] as MenuItem);
	}

	private MenuItem BuildPowerMenu200()
	{
		MenuItem powerMenu = new MenuItem
		{
			Header = Common.GetWord(StringResolver.Resolve(1491299018))
		};
		AntennaModel model = GetContentControl().Tag as AntennaModel;
		MenuItem item = new MenuItem();
		// Main, Sync and Main-A antennas get different power labels. The item count stays at four,
		// because ApplyPower uses that count to recognise the SR200 menu.
		if (model.AntennaType == AntennaType.Main200 || model.AntennaType == AntennaType.Sync200 || model.AntennaType == AntennaType.Main200A)
		{
			item.Header = Common.GetWord(StringResolver.Resolve(1491299067));
		}
		else
		{
			item.Header = Common.GetWord(StringResolver.Resolve(1491299048));
		}
		item.Checked += new RoutedEventHandler(OnPowerItemChecked);
		item.Click += new RoutedEventHandler(OnPowerItemClick);
		powerMenu.Items.Add(item);
		item = new MenuItem();
		if (model.AntennaType == AntennaType.Main200 || model.AntennaType == AntennaType.Sync200 || model.AntennaType == AntennaType.Main200A)
		{
			item.Header = Common.GetWord(StringResolver.Resolve(1491298841));
		}
		else
		{
			item.Header = Common.GetWord(StringResolver.Resolve(1491298830));
		}
		item.Checked += new RoutedEventHandler(OnPowerItemChecked);
		item.Click += new RoutedEventHandler(OnPowerItemClick);
		powerMenu.Items.Add(item);
		item = new MenuItem();
		if (model.AntennaType == AntennaType.Main200 || model.AntennaType == AntennaType.Sync200 || model.AntennaType == AntennaType.Main200A)
		{
			item.Header = Common.GetWord(StringResolver.Resolve(1491298879));
		}
		else
		{
			item.Header = Common.GetWord(StringResolver.Resolve(1491298860));
		}
		item.Checked += new RoutedEventHandler(OnPowerItemChecked);
		item.Click += new RoutedEventHandler(OnPowerItemClick);
		powerMenu.Items.Add(item);
		item = new MenuItem();
		if (model.AntennaType == AntennaType.Main200 || model.AntennaType == AntennaType.Sync200 || model.AntennaType == AntennaType.Main200A)
		{
			item.Header = Common.GetWord(StringResolver.Resolve(1491298909));
		}
		else
		{
			item.Header = Common.GetWord(StringResolver.Resolve(1491298898));
		}
		item.Checked += new RoutedEventHandler(OnPowerItemChecked);
		item.Click += new RoutedEventHandler(OnPowerItemClick);
		powerMenu.Items.Add(item);
		return powerMenu;
	}

	/// <summary>
	/// There are exactly five items, and ApplyPower and ApplySelection rely on that count to tell
	/// this menu apart from the SR200 one.
	/// </summary>
	private MenuItem BuildPowerMenu100()
	{
		MenuItem powerMenu = new MenuItem
		{
			Header = Common.GetWord(StringResolver.Resolve(1491299018))
		};
		MenuItem item = new MenuItem();
		item.Header = Common.GetWord(StringResolver.Resolve(1491298883));
		item.Checked += new RoutedEventHandler(OnPowerItemChecked);
		item.Click += new RoutedEventHandler(OnPowerItemClick);
		powerMenu.Items.Add(item);
		item = new MenuItem();
		item.Header = Common.GetWord(StringResolver.Resolve(1491298928));
		item.Checked += new RoutedEventHandler(OnPowerItemChecked);
		item.Click += new RoutedEventHandler(OnPowerItemClick);
		powerMenu.Items.Add(item);
		item = new MenuItem();
		item.Header = Common.GetWord(StringResolver.Resolve(1491298913));
		item.Checked += new RoutedEventHandler(OnPowerItemChecked);
		item.Click += new RoutedEventHandler(OnPowerItemClick);
		powerMenu.Items.Add(item);
		item = new MenuItem();
		item.Header = Common.GetWord(StringResolver.Resolve(1491299222));
		item.Checked += new RoutedEventHandler(OnPowerItemChecked);
		item.Click += new RoutedEventHandler(OnPowerItemClick);
		powerMenu.Items.Add(item);
		item = new MenuItem();
		item.Header = Common.GetWord(StringResolver.Resolve(1491299207));
		item.Checked += new RoutedEventHandler(OnPowerItemChecked);
		item.Click += new RoutedEventHandler(OnPowerItemClick);
		powerMenu.Items.Add(item);
		return powerMenu;
	}

	private void OnPowerItemClick(object sender, RoutedEventArgs e)
	{
		MenuItem clickedItem = sender as MenuItem;
		MenuItem parentItem;
		foreach (MenuItem sibling in (clickedItem.Parent as MenuItem).Items)
		{
			sibling.IsChecked = sibling.Equals(clickedItem);
		}
		// A click inside the top-level context menu is mirrored into MainMenu, and a click
		// inside MainMenu is mirrored into the context menu. Position 1 of each is the
		// power submenu.
		if (!((clickedItem.Parent as MenuItem).Parent is MenuItem))
		{
			parentItem = MainMenu.Items[1] as MenuItem;
		}
		else
		{
			parentItem = GetContentControl().ContextMenu.Items[1] as MenuItem;
		}
		// The same index is checked in the mirror, because both copies are built from the same
		// builder and so have matching item order.
		int index = (clickedItem.Parent as MenuItem).Items.IndexOf(clickedItem);
		for (int num = 0; num < parentItem.Items.Count; num++)
		{
			(parentItem.Items[num] as MenuItem).IsChecked = num == index;
		}
	}

	public void SelectModeItem(MenuItem sender)
	{
		ApplySelection(sender, 0);
	}

	private void OnModeItemClick(object sender, RoutedEventArgs e)
	{
		try
		{
			MenuItem menuItem = sender as MenuItem;
			// Only the four extended SR200A modes are checked against the area's antenna capacity.
			// If adding one is refused, a message is shown and the type is left unchanged.
			if (menuItem.Header.Equals(Common.GetWord(StringResolver.Resolve(1491298656))) || menuItem.Header.Equals(Common.GetWord(StringResolver.Resolve(1491298961))) || menuItem.Header.Equals(Common.GetWord(StringResolver.Resolve(1491298950))) || menuItem.Header.Equals(Common.GetWord(StringResolver.Resolve(1491298999))))
			{
				if (!Common.CheckPairModeAntennaCount(ParentControl.Content as Canvas))
				{
					new ErrorDlg(Common.GetWord(StringResolver.Resolve(1491299252)))
					{
						Owner = (Window)Common.MainWindow
					}.ShowDialog();
					return;
				}
			}
			ApplySelection(sender, 1);
			UpdateTabs();
			Common.PROJECT_IS_CHANGED = true;
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.ToString());
		}
	}

	private void OnModeItemChecked(object sender, RoutedEventArgs e)
	{
		try
		{
			// While IsCreateMenu is set, programmatic check changes do not alter the model or mark the
			// design modified.
			if (IsCreateMenu)
			{
				return;
			}
			ApplySelection(sender, 2);
			// IsCreateAntenna skips the range-circle redraw and tab update during bulk changes,
			// but the design is still flagged as modified.
			if (!IsCreateAntenna)
			{
				if (MainWnd._IsShowAreaCoverage && GetContentControl() != null && GetContentControl().Tag != null)
				{
					Common.Draw_Antenna_RSSI_Valid_Range(GetContentControl());
				}
				UpdateTabs();
			}
			Common.PROJECT_IS_CHANGED = true;
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.ToString());
		}
	}

	private void OnPowerItemChecked(object sender, RoutedEventArgs e)
	{
		try
		{
			if (IsCreateMenu)
			{
				return;
			}
			ApplySelection(sender, 3);
			if (!IsCreateAntenna)
			{
				if (GetContentControl() != null && GetContentControl().Tag != null && MainWnd._IsShowAreaCoverage)
				{
					Common.Draw_Antenna_RSSI_Valid_Range(GetContentControl());
				}
				UpdateTabs();
			}
			Common.PROJECT_IS_CHANGED = true;
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.ToString());
		}
	}

	public void SelectPowerItem(MenuItem sender)
	{
		ApplySelection(sender, 4);
	}

	private void OnAsItemClick(object sender, RoutedEventArgs e)
	{
		try
		{
			ApplySelection(sender, 5);
			UpdateTabs();
			Common.PROJECT_IS_CHANGED = true;
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.ToString());
		}
	}

	public void RefreshItemState(MenuItem sender)
	{
		ApplySelection(sender, 6);
	}

	/// <summary>
	/// This is a shared dispatcher keyed by index. 0 checks the current mode, 1 changes the type, 2
	/// redraws the icon, 3 applies power, 4 checks the current power, 5 handles AS clicks and 6
	/// syncs the AS checks. It does nothing unless the content control carries an AntennaModel.
	/// </summary>
	private void ApplySelection(object sender, int index)
	{
		if (GetContentControl() != null && GetContentControl().Tag != null)
		{
			AntennaModel antennaModel = GetContentControl().Tag as AntennaModel;
			if (antennaModel == null)
			{
				return;
			}
			MenuItem menuItem = sender as MenuItem;
			switch (index)
			{
			default:
				return;
			case 0:
			{
				int num;
				// In English the "A" antenna types are folded back into their plain counterparts.
				// The English mode menu has no A items, and indices 5 to 8 would be out of range
				// there.
				if (Common.ToolLanguage == Common.Language.EN)
				{
					if (antennaModel.AntennaType == AntennaType.Antenna200A)
					{
						antennaModel.AntennaType = AntennaType.Antenna200;
					}
					else if (antennaModel.AntennaType == AntennaType.Sub200A)
					{
						antennaModel.AntennaType = AntennaType.Sub200;
					}
					else if (antennaModel.AntennaType == AntennaType.Main200A)
					{
						antennaModel.AntennaType = AntennaType.Main200;
					}
					else if (antennaModel.AntennaType == AntennaType.StandAlone200A)
					{
						antennaModel.AntennaType = AntennaType.StandAlone200;
					}
				}
				if (antennaModel.AntennaType == AntennaType.Antenna200)
				{
					num = 0;
				}
				else if (antennaModel.AntennaType == AntennaType.Sub200)
				{
					num = 1;
				}
				else if (antennaModel.AntennaType == AntennaType.Main200)
				{
					num = 2;
				}
				else if (antennaModel.AntennaType == AntennaType.Sync200)
				{
					num = 3;
				}
				else if (antennaModel.AntennaType == AntennaType.StandAlone200)
				{
					// The English mode menu omits the Sync item, so StandAlone200 moves up from
					// position 4 to position 3.
					if (Common.ToolLanguage == Common.Language.EN)
					{
						num = 3;
					}
					else
					{
						num = 4;
					}
				}
				else if (antennaModel.AntennaType == AntennaType.Antenna200A)
				{
					num = 5;
				}
				else if (antennaModel.AntennaType == AntennaType.Sub200A)
				{
					num = 6;
				}
				else if (antennaModel.AntennaType == AntennaType.Main200A)
				{
					num = 7;
				}
				else if (antennaModel.AntennaType == AntennaType.StandAlone200A)
				{
					num = 8;
				}
				else if (antennaModel.AntennaType == AntennaType.Sub100)
				{
					num = 0;
				}
				else if (antennaModel.AntennaType == AntennaType.Main100)
				{
					num = 1;
				}
				else if (antennaModel.AntennaType == AntennaType.StandAlone100)
				{
					num = 2;
				}
				else if (antennaModel.AntennaType == AntennaType.Sub152)
				{
					num = 0;
				}
				else if (antennaModel.AntennaType == AntennaType.Main152)
				{
					num = 1;
				}
				else if (antennaModel.AntennaType == AntennaType.StandAlone152)
				{
					num = 2;
				}
				else
				{
					// Unknown types fall back to the first mode item, so the lookup below always
					// has a valid index.
					num = 0;
				}
				(menuItem.Items[num] as MenuItem).IsChecked = true;
				break;
			}
			case 1:
				ChangeAntennaType(menuItem, antennaModel);
				break;
			case 2:
				UpdateAntennaIcon(antennaModel);
				break;
			case 3:
				ApplyPower(menuItem);
				break;
			case 4:
				// The SR200 power menu has four items and the SR100 menu has five. The item count
				// is what tells the two apart, so the stored enum value for the matching family is
				// used directly as the item index.
				if (menuItem.Items.Count < 5)
				{
					(menuItem.Items[(int)antennaModel.PowerSR200.Value] as MenuItem).IsChecked = true;
				}
				else
				{
					(menuItem.Items[(int)antennaModel.PowerSR100.Value] as MenuItem).IsChecked = true;
				}
				break;
			case 5:
			{
				MenuItem menuItem2;
				MenuItem menuItem3;
				// A click can come from either menu copy. Both AS submenus are fetched explicitly
				// so that each one is updated, whichever copy was clicked.
				if (!((menuItem.Parent as MenuItem).Parent is MenuItem))
				{
					menuItem2 = GetContentControl().ContextMenu.Items[2] as MenuItem;
					menuItem3 = MainMenu.Items[2] as MenuItem;
				}
				else
				{
					menuItem2 = MainMenu.Items[2] as MenuItem;
					menuItem3 = GetContentControl().ContextMenu.Items[2] as MenuItem;
				}
				// The AS submenu layout is: 0 and 1 are the down pair, 2 is a Separator, and 3 and
				// 4 are the up pair. An index below 2 therefore sets AsDown, and any other index
				// sets AsUp. Example: clicking index 3 sets AsUp to true and checks items 3 in
				// both copies.
				int num2 = (menuItem.Parent as MenuItem).Items.IndexOf(menuItem);
				if (num2 < 2)
				{
					antennaModel.AsDown = num2 == 0;
					(menuItem2.Items[0] as MenuItem).IsChecked = num2 == 0;
					(menuItem2.Items[1] as MenuItem).IsChecked = 1 == num2;
					(menuItem3.Items[0] as MenuItem).IsChecked = num2 == 0;
					(menuItem3.Items[1] as MenuItem).IsChecked = 1 == num2;
				}
				else
				{
					antennaModel.AsUp = num2 == 3;
					(menuItem2.Items[3] as MenuItem).IsChecked = 3 == num2;
					(menuItem2.Items[4] as MenuItem).IsChecked = 4 == num2;
					(menuItem3.Items[3] as MenuItem).IsChecked = 3 == num2;
					(menuItem3.Items[4] as MenuItem).IsChecked = 4 == num2;
				}
				break;
			}
			case 6:
				// If the context menu does not exist yet, or MainMenu has not been filled
				// with its four submenus, only the passed-in item is synced. Otherwise both copies
				// of the AS submenu are synced.
				if (GetContentControl().ContextMenu == null || MainMenu.Items.Count < 4)
				{
					SyncAsItems(antennaModel, menuItem);
					break;
				}
				SyncAsItems(antennaModel, GetContentControl().ContextMenu.Items[2] as MenuItem);
				SyncAsItems(antennaModel, MainMenu.Items[2] as MenuItem);
				break;
			}
		}
	}

	private void SyncAsItems(AntennaModel model, MenuItem item)
	{
		if (model.AsDown)
		{
			(item.Items[0] as MenuItem).IsChecked = true;
			(item.Items[1] as MenuItem).IsChecked = false;
		}
		else
		{
			(item.Items[0] as MenuItem).IsChecked = false;
			(item.Items[1] as MenuItem).IsChecked = true;
		}
		if (model.AsUp)
		{
			(item.Items[3] as MenuItem).IsChecked = true;
			(item.Items[4] as MenuItem).IsChecked = false;
		}
		else
		{
			(item.Items[3] as MenuItem).IsChecked = false;
			(item.Items[4] as MenuItem).IsChecked = true;
		}
	}

	private void ChangeAntennaType(MenuItem sender, AntennaModel model)
	{
		int index = (sender.Parent as MenuItem).Items.IndexOf(sender);
		if (ParentControl != null && ParentControl.Tag != null)
		{
			AreaModel model2 = ParentControl.Tag as AreaModel;
			if (model2 != null)
			{
				switch (index)
				{
				case 0:
					if (model2.AreaType == AreaType.SR100)
					{
						model.AntennaType = AntennaType.Sub100;
					}
					else if (model2.AreaType == AreaType.SR152)
					{
						model.AntennaType = AntennaType.Sub152;
					}
					else
					{
						model.AntennaType = AntennaType.Antenna200;
					}
					break;
				case 1:
					if (model2.AreaType == AreaType.SR100)
					{
						model.AntennaType = AntennaType.Main100;
					}
					else if (model2.AreaType == AreaType.SR152)
					{
						model.AntennaType = AntennaType.Main152;
					}
					else
					{
						model.AntennaType = AntennaType.Sub200;
					}
					break;
				case 2:
					if (model2.AreaType == AreaType.SR100)
					{
						model.AntennaType = AntennaType.StandAlone100;
					}
					else if (model2.AreaType == AreaType.SR152)
					{
						model.AntennaType = AntennaType.StandAlone152;
					}
					else
					{
						model.AntennaType = AntennaType.Main200;
					}
					break;
				case 3:
					// In English, item 3 is Stand-alone because the Sync entry is left out of the
					// menu.
					model.AntennaType = ((Common.ToolLanguage == Common.Language.EN) ? AntennaType.StandAlone200 : AntennaType.Sync200);
					break;
				case 4:
					model.AntennaType = AntennaType.StandAlone200;
					break;
				case 5:
					model.AntennaType = AntennaType.Antenna200A;
					break;
				case 6:
					model.AntennaType = AntennaType.Sub200A;
					break;
				case 7:
					model.AntennaType = AntennaType.Main200A;
					break;
				case 8:
					model.AntennaType = AntennaType.StandAlone200A;
					break;
				}
				if (model2.AreaType != AreaType.SR100 && model2.AreaType != AreaType.SR152)
				{
					// Only the SR200-family areas rebuild the power submenu here. Position 1 in
					// both the context menu and MainMenu is the power submenu, so both
					// copies are removed and reinserted together to keep the two menus in step.
					GetContentControl().ContextMenu.Items.RemoveAt(1);
					MainMenu.Items.RemoveAt(1);
					// This test sits inside a branch that already excludes SR100, so within it
					// this condition is never true and the SR200 power menu is the one that gets
					// built.
					if (model2.AreaType == AreaType.SR100 && model.AntennaType != AntennaType.Sync200)
					{
						MenuItem menuItem2 = BuildPowerMenu100();
						if (!model.PowerSR100.HasValue)
						{
							model.PowerSR100 = PowerSR100.MinusOne;
						}
						(menuItem2.Items[(int)model.PowerSR100.Value] as MenuItem).IsChecked = true;
						GetContentControl().ContextMenu.Items.Insert(1, menuItem2);
						MenuItem menuItem3 = BuildPowerMenu100();
						(menuItem3.Items[(int)model.PowerSR100.Value] as MenuItem).IsChecked = true;
						MainMenu.Items.Insert(1, menuItem3);
					}
					else
					{
						MenuItem menuItem4 = BuildPowerMenu200();
						if (!model.PowerSR200.HasValue)
						{
							// A missing SR200 power defaults to Middle before it is used as an
							// index. Without that default, reading Value on an empty nullable
							// would throw.
							model.PowerSR200 = PowerSR200.Middle;
						}
						(menuItem4.Items[(int)model.PowerSR200.Value] as MenuItem).IsChecked = true;
						GetContentControl().ContextMenu.Items.Insert(1, menuItem4);
						MenuItem menuItem5 = BuildPowerMenu200();
						(menuItem5.Items[(int)model.PowerSR200.Value] as MenuItem).IsChecked = true;
						MainMenu.Items.Insert(1, menuItem5);
					}
				}
				// The clicked item's own siblings are unchecked first. The loop below then mirrors
				// the same index onto the other menu copy, so both copies show a single checked
				// mode.
				SetMenuChecked(sender);
				MenuItem modeMenu;
				if (!((sender.Parent as MenuItem).Parent is MenuItem))
				{
					modeMenu = MainMenu.Items[0] as MenuItem;
				}
				else
				{
					modeMenu = GetContentControl().ContextMenu.Items[0] as MenuItem;
				}
				for (int num = 0; num < modeMenu.Items.Count; num++)
				{
					(modeMenu.Items[num] as MenuItem).IsChecked = num == index;
				}
			}
		}
	}

	private void UpdateAntennaIcon(AntennaModel sender)
	{
		if (GetContentControl().Content == null)
		{
			return;
		}
		// The icon is always child 0 of the StackPanel and the type label is child 1. The old icon
		// is removed before the switch, so an unknown type returns with no icon left in place.
		StackPanel stackPanel = (GetContentControl().Content as Grid).Children[0] as StackPanel;
		AreaModel areaModel = ParentControl.Tag as AreaModel;
		if (stackPanel == null)
		{
			return;
		}
		TextBlock textBlock = stackPanel.Children[1] as TextBlock;
		stackPanel.Children.RemoveAt(0);
		switch (sender.AntennaType)
		{
		default:
			return;
		case AntennaType.Antenna200:
			// English shows no area label for the plain SR200-family types. Other languages label
			// them by area type.
			if (Common.ToolLanguage == Common.Language.EN)
			{
				textBlock.Text = null;
			}
			else
			{
				textBlock.Text = ((areaModel.AreaType == AreaType.SR200) ? Common.GetWord(StringResolver.Resolve(1491299290)) : Common.GetWord(StringResolver.Resolve(1491299237)));
			}
			stackPanel.Children.Insert(0, CreateEllipseIcon());
			break;
		case AntennaType.Sub200:
		case AntennaType.Sync200:
		case AntennaType.StandAlone200:
			if (Common.ToolLanguage == Common.Language.EN)
			{
				textBlock.Text = null;
			}
			else
			{
				textBlock.Text = ((areaModel.AreaType == AreaType.SR200) ? Common.GetWord(StringResolver.Resolve(1491299290)) : Common.GetWord(StringResolver.Resolve(1491299237)));
			}
			stackPanel.Children.Insert(0, CreatePolygonIcon(sender.AntennaType));
			break;
		case AntennaType.Main200:
			if (Common.ToolLanguage == Common.Language.EN)
			{
				textBlock.Text = null;
			}
			else
			{
				textBlock.Text = ((areaModel.AreaType == AreaType.SR200) ? Common.GetWord(StringResolver.Resolve(1491299290)) : Common.GetWord(StringResolver.Resolve(1491299237)));
			}
			stackPanel.Children.Insert(0, CreateRectangleIcon());
			break;
		case AntennaType.Antenna200A:
			textBlock.Text = Common.GetWord(StringResolver.Resolve(1491299237));
			stackPanel.Children.Insert(0, CreateDoubleEllipseIcon());
			break;
		case AntennaType.Sub200A:
			textBlock.Text = Common.GetWord(StringResolver.Resolve(1491299237));
			stackPanel.Children.Insert(0, CreateTriangleEllipseIcon());
			break;
		case AntennaType.Main200A:
			textBlock.Text = Common.GetWord(StringResolver.Resolve(1491299237));
			stackPanel.Children.Insert(0, CreateRectangleEllipseIcon());
			break;
		case AntennaType.StandAlone200A:
			textBlock.Text = Common.GetWord(StringResolver.Resolve(1491299237));
			stackPanel.Children.Insert(0, CreateDoubleDiamondIcon());
			break;
		case AntennaType.Sub100:
			textBlock.Text = Common.GetWord(StringResolver.Resolve(1491299275));
			stackPanel.Children.Insert(0, CreatePolygonIcon(sender.AntennaType));
			break;
		case AntennaType.Main100:
			textBlock.Text = Common.GetWord(StringResolver.Resolve(1491299275));
			stackPanel.Children.Insert(0, CreateRectangleIcon());
			break;
		case AntennaType.StandAlone100:
			textBlock.Text = Common.GetWord(StringResolver.Resolve(1491299275));
			stackPanel.Children.Insert(0, CreatePolygonIcon(sender.AntennaType));
			break;
		case AntennaType.Sub152:
			textBlock.Text = Common.GetWord(StringResolver.Resolve(1491299275));
			stackPanel.Children.Insert(0, CreatePolygonIcon(sender.AntennaType));
			break;
		case AntennaType.Main152:
			textBlock.Text = Common.GetWord(StringResolver.Resolve(1491299275));
			stackPanel.Children.Insert(0, CreateRectangleIcon());
			break;
		case AntennaType.StandAlone152:
			textBlock.Text = Common.GetWord(StringResolver.Resolve(1491299275));
			stackPanel.Children.Insert(0, CreatePolygonIcon(sender.AntennaType));
			break;
		}
	}

	private Ellipse CreateEllipseIcon()
	{
		Ellipse result = new Ellipse();
		result.Width = 10.0;
		result.Height = 10.0;
		result.Margin = new Thickness(0.0, 0.0, 5.0, 0.0);
		result.IsHitTestVisible = false;
		result.StrokeThickness = 1.0;
		result.Stroke = Brushes.Black;
		result.Fill = Brushes.DeepSkyBlue;
		return result;
	}

	private Polygon CreatePolygonIcon(AntennaType kind)
	{
		Polygon polygon = new Polygon();
		polygon.Width = 10.0;
		polygon.Height = 10.0;
		polygon.Margin = new Thickness(0.0, 0.0, 5.0, 0.0);
		polygon.IsHitTestVisible = false;
		polygon.StrokeThickness = 1.0;
		polygon.Stroke = Brushes.Black;
		polygon.Fill = Brushes.DeepSkyBlue;
		Polygon result = polygon;
		switch (kind)
		{
		case AntennaType.Sub200:
		case AntennaType.Sub100:
		case AntennaType.Sub152:
			result.Points.Add(new Point(5.0, 1.0));
			result.Points.Add(new Point(0.0, 9.0));
			result.Points.Add(new Point(9.0, 9.0));
			break;
		default:
			if (kind == AntennaType.Sync200)
			{
				result.Points.Add(new Point(1.0, 1.0));
				result.Points.Add(new Point(1.0, 10.0));
				result.Points.Add(new Point(9.0, 1.0));
				result.Points.Add(new Point(9.0, 10.0));
			}
			else
			{
				result.Points.Add(new Point(5.0, 0.0));
				result.Points.Add(new Point(0.0, 5.0));
				result.Points.Add(new Point(5.0, 10.0));
				result.Points.Add(new Point(10.0, 5.0));
			}
			break;
		}
		return result;
	}

	private Rectangle CreateRectangleIcon()
	{
		Rectangle result = new Rectangle();
		result.Width = 10.0;
		result.Height = 10.0;
		result.Margin = new Thickness(0.0, 0.0, 5.0, 0.0);
		result.IsHitTestVisible = false;
		result.StrokeThickness = 1.0;
		result.Stroke = Brushes.Black;
		result.Fill = Brushes.DeepSkyBlue;
		return result;
	}

	private Path CreateDoubleEllipseIcon()
	{
		Path path = new Path();
		path.Stroke = Brushes.Black;
		path.StrokeThickness = 1.0;
		path.Fill = Brushes.DeepSkyBlue;
		Path result = path;
		// The second circle is offset by 5,5, so the icon draws beyond its 10-unit box. There is
		// no explicit size or Margin-based clip.
		EllipseGeometry geom = new EllipseGeometry(new Point(5.0, 5.0), 5.0, 5.0);
		EllipseGeometry geom2 = new EllipseGeometry(new Point(10.0, 10.0), 5.0, 5.0);
		GeometryGroup geometryGroup = new GeometryGroup();
		geometryGroup.FillRule = FillRule.Nonzero;
		geometryGroup.Children.Add(geom);
		geometryGroup.Children.Add(geom2);
		result.Data = geometryGroup;
		result.Margin = new Thickness(0.0, 0.0, 5.0, 0.0);
		return result;
	}

	private Path CreateTriangleEllipseIcon()
	{
		Path path = new Path();
		path.Stroke = Brushes.Black;
		path.StrokeThickness = 1.0;
		path.Fill = Brushes.DeepSkyBlue;
		Path result = path;
		PathFigure figure;
		LineSegment item;
		GeometryGroup geometryGroup;
		PathGeometry pathGeometry = new PathGeometry();
		figure = new PathFigure();
		figure.StartPoint = new Point(5.0, 0.0);
		figure.IsClosed = true;
		item = new LineSegment(new Point(0.0, 10.0), true);
		figure.Segments.Add(item);
		item = new LineSegment(new Point(10.0, 10.0), true);
		figure.Segments.Add(item);
		pathGeometry.Figures.Add(figure);
		figure = new PathFigure();
		figure.StartPoint = new Point(5.0, 0.0);
		figure.IsClosed = true;
		item = new LineSegment(new Point(0.0, 10.0), true);
		figure.Segments.Add(item);
		item = new LineSegment(new Point(10.0, 10.0), true);
		figure.Segments.Add(item);
		pathGeometry.Figures.Add(figure);
		EllipseGeometry geom = new EllipseGeometry(new Point(10.0, 10.0), 5.0, 5.0);
		geometryGroup = new GeometryGroup();
		geometryGroup.FillRule = FillRule.Nonzero;
		geometryGroup.Children.Add(pathGeometry);
		geometryGroup.Children.Add(geom);
		result.Data = geometryGroup;
		result.Margin = new Thickness(0.0, 0.0, 5.0, 0.0);
		return result;
	}

	private Path CreateRectangleEllipseIcon()
	{
		Path path = new Path();
		path.Stroke = Brushes.Black;
		path.StrokeThickness = 1.0;
		path.Fill = Brushes.DeepSkyBlue;
		Path result = path;
		RectangleGeometry geom = new RectangleGeometry(new Rect(new Point(0.0, 0.0), new Point(10.0, 10.0)));
		EllipseGeometry geom2 = new EllipseGeometry(new Point(10.0, 10.0), 5.0, 5.0);
		GeometryGroup geometryGroup = new GeometryGroup();
		geometryGroup.FillRule = FillRule.Nonzero;
		geometryGroup.Children.Add(geom);
		geometryGroup.Children.Add(geom2);
		result.Data = geometryGroup;
		result.Margin = new Thickness(0.0, 0.0, 5.0, 0.0);
		return result;
	}

	private Path CreateDoubleDiamondIcon()
	{
		Path path = new Path();
		path.Stroke = Brushes.Black;
		path.StrokeThickness = 1.0;
		path.Fill = Brushes.DeepSkyBlue;
		Path result = path;
		PathGeometry pathGeometry = new PathGeometry();
		PathFigure pathFigure = new PathFigure();
		pathFigure.StartPoint = new Point(5.0, 0.0);
		pathFigure.IsClosed = true;
		LineSegment lineSegment = new LineSegment(new Point(0.0, 5.0), true);
		pathFigure.Segments.Add(lineSegment);
		lineSegment = new LineSegment(new Point(5.0, 10.0), true);
		pathFigure.Segments.Add(lineSegment);
		lineSegment = new LineSegment(new Point(10.0, 5.0), true);
		pathFigure.Segments.Add(lineSegment);
		pathGeometry.Figures.Add(pathFigure);
		pathFigure = new PathFigure();
		// The second diamond is offset by 2,5, which overlaps the first and reaches out to 12,15.
		pathFigure.StartPoint = new Point(7.0, 5.0);
		pathFigure.IsClosed = true;
		lineSegment = new LineSegment(new Point(2.0, 10.0), true);
		pathFigure.Segments.Add(lineSegment);
		lineSegment = new LineSegment(new Point(7.0, 15.0), true);
		pathFigure.Segments.Add(lineSegment);
		lineSegment = new LineSegment(new Point(12.0, 10.0), true);
		pathFigure.Segments.Add(lineSegment);
		pathGeometry.Figures.Add(pathFigure);
		GeometryGroup geometryGroup = new GeometryGroup();
		geometryGroup.FillRule = FillRule.Nonzero;
		geometryGroup.Children.Add(pathGeometry);
		result.Data = geometryGroup;
		result.Margin = new Thickness(0.0, 0.0, 5.0, 0.0);
		return result;
	}

	private void ApplyPower(MenuItem sender)
	{
		MenuItem menuItem = sender.Parent as MenuItem;
		int power = menuItem.Items.IndexOf(sender);
		if (GetContentControl().Content != null)
		{
			StackPanel stackPanel = (GetContentControl().Content as Grid).Children[0] as StackPanel;
			AntennaModel model = GetContentControl().Tag as AntennaModel;
			// Child 3 of the antenna's StackPanel is taken to be the power label. If it is not a
			// TextBlock, the model is not updated at all.
			if (stackPanel != null && stackPanel.Children[3] is TextBlock textBlock)
			{
				// Four items means the SR200 power menu and five means SR100. Only one of the two
				// power fields is kept non-null at a time.
				if (menuItem.Items.Count < 5)
				{
					model.PowerSR200 = (PowerSR200)power;
					model.PowerSR100 = null;
					switch ((PowerSR200)power)
					{
					default:
						return;
					case PowerSR200.Max:
						textBlock.Text = Common.GetWord(StringResolver.Resolve(1491299320));
						break;
					case PowerSR200.High:
						textBlock.Text = Common.GetWord(StringResolver.Resolve(1491299305));
						break;
					case PowerSR200.Middle:
						textBlock.Text = Common.GetWord(StringResolver.Resolve(1491299102));
						break;
					case PowerSR200.Low:
						textBlock.Text = Common.GetWord(StringResolver.Resolve(1491299087));
						break;
					}
				}
				else
				{
					model.PowerSR100 = (PowerSR100)power;
					model.PowerSR200 = null;
					switch ((PowerSR100)power)
					{
					default:
						return;
					case PowerSR100.Two:
						textBlock.Text = Common.GetWord(StringResolver.Resolve(1491299132));
						break;
					case PowerSR100.One:
						textBlock.Text = Common.GetWord(StringResolver.Resolve(1491299117));
						break;
					case PowerSR100.Zero:
						textBlock.Text = Common.GetWord(StringResolver.Resolve(1491299106));
						break;
					case PowerSR100.MinusOne:
						textBlock.Text = Common.GetWord(StringResolver.Resolve(1491299155));
						break;
					case PowerSR100.MinusTwo:
						textBlock.Text = Common.GetWord(StringResolver.Resolve(1491299136));
						break;
					}
				}
			}
		}
	}

	private bool IsSr200Antenna()
	{
		// Any AntennaModel that is not one of the 100 or 152 types counts as SR200, including the
		// A variants.
		if (GetContentControl() != null && GetContentControl().Tag != null && GetContentControl().Tag is AntennaModel antennaModel && antennaModel.AntennaType != AntennaType.Main100 && antennaModel.AntennaType != AntennaType.Sub100 && antennaModel.AntennaType != AntennaType.StandAlone100 && antennaModel.AntennaType != AntennaType.Main152 && antennaModel.AntennaType != AntennaType.Sub152 && antennaModel.AntennaType != AntennaType.StandAlone152)
		{
			return true;
		}
		return false;
	}

	private bool IsSr152Antenna()
	{
		if (GetContentControl() != null && GetContentControl().Tag != null && GetContentControl().Tag is AntennaModel antennaModel)
		{
			if (antennaModel.AntennaType == AntennaType.Main152 || antennaModel.AntennaType == AntennaType.Sub152 || antennaModel.AntennaType == AntennaType.StandAlone152)
			{
				return true;
			}
		}
		return false;
	}

	public void Delete_Click(object sender, RoutedEventArgs e)
	{
		try
		{
			int num;
			int num2;
			AntennaModel antennaModel = GetContentControl().Tag as AntennaModel;
			// The undo record is pushed before the clear so the removed control and its position
			// can be restored. Canvas.GetTop returns NaN when it was never set, so the rendered
			// offset is used instead.
			RevokeModel value = new RevokeModel
			{
				IsArea = false,
				IsMove = false,
				AreaID = antennaModel.AreaID,
				AreaNumber = antennaModel.AreaNumber,
				RemovedControl = GetContentControl(),
				Left = Canvas.GetLeft(GetContentControl()),
				Top = double.IsNaN(Canvas.GetTop(GetContentControl())) ? VisualTreeHelper.GetOffset(GetContentControl()).Y : Canvas.GetTop(GetContentControl())
			};
			Common.REVOKE_CONTROLS_STACK.Push(value);
			BaseDelete_Click(sender, e);
			num2 = 0;
			for (num = 0; num < CanvasAntenna.Children.Count; num++)
			{
				ContentControl contentControl = CanvasAntenna.Children[num] as ContentControl;
				if (contentControl == null || contentControl.Content == null)
				{
					continue;
				}
				Canvas canvas = contentControl.Content as Canvas;
				if (canvas == null)
				{
					continue;
				}
				// Each area canvas is taken to hold one child that is not an antenna. Summing
				// Count - 1 over all areas counts the antennas left, and zero disables the edit,
				// move and delete buttons.
				num2 += canvas.Children.Count - 1;
				if ((contentControl.Tag as AreaModel).Number != value.AreaNumber)
				{
					continue;
				}
				for (int num3 = 0; num3 < canvas.Children.Count; num3++)
				{
					ContentControl contentControl2 = canvas.Children[num3] as ContentControl;
					if (contentControl2 == null)
					{
						continue;
					}
					AntennaModel antennaModel2 = contentControl2.Tag as AntennaModel;
					// Antennas in the same area numbered above the deleted one shift down by one,
					// which keeps numbering contiguous. Example: deleting antenna 2 of 4 renumbers
					// 3 and 4 to 2 and 3.
					if (antennaModel2.Number > antennaModel.Number)
					{
						antennaModel2.Number--;
					}
				}
			}
			// The antenna submenu is cleared and disabled because it described the antenna that
			// was just deleted.
			MainMenu.IsEnabled = false;
			MainMenu.Items.Clear();
			if (num2 == 0)
			{
				BtnAnttenaOK.IsEnabled = false;
				btnShowHideCoverArea.IsEnabled = false;
				btnShowHideCoverArea1.IsEnabled = false;
			}
			UpdateTabs();
			Common.PROJECT_IS_CHANGED = true;
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.ToString());
		}
	}

	private void UpdateTabs()
	{
		MainWnd mainWindow = Window.GetWindow(MainMenu) as MainWnd;
		// Tabs change only while the antenna tab is enabled. Tab 2 is then selected, and the analysis
		// and report tabs are disabled until editing finishes.
		if (mainWindow.tiAntenna.IsEnabled)
		{
			mainWindow.SetTabItemHeaderAndNavigation(2);
			mainWindow.tiAnalysis.IsEnabled = false;
			mainWindow.tiReport.IsEnabled = false;
		}
	}
}
