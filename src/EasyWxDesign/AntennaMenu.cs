/*
 * Builds an antenna's menu in two copies and keeps them in step: the context menu returned by
 * CreateAntennaMenu and the MainMenu item filled by CreateMainMenu. Each copy holds the mode
 * submenu at position 0, power at 1, AS at 2 and delete at 3, and handlers find the other copy by
 * those positions. Item handlers send an action code to ApplySelection, which reads the
 * AntennaModel from GetContentControl().Tag and then changes the model, the check marks or the
 * icon and labels drawn inside the antenna control. The AreaModel on ParentControl.Tag decides
 * which mode items and power values are offered. The two flags IsCreateMenu and IsCreateAntenna
 * mute the side effects of Checked events while menus or antennas are being set up. Every user
 * edit sets Common.PROJECT_IS_CHANGED and may move the window to the antenna tab.
 */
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
	/// <summary>
	/// The area control that holds this antenna. Its Tag is read as an AreaModel and its Content as
	/// the Canvas used for the pair-mode count.
	/// </summary>
	private ContentControl _areaControl;

	/// <summary>
	/// Disabled by Delete_Click once no antenna is left on any area.
	/// </summary>
	private Button _antennaOkButton;

	/// <summary>
	/// Disabled together with the check button when the last antenna is deleted.
	/// </summary>
	private Button _showHideCoverAreaButton;

	/// <summary>
	/// Disabled together with the other coverage button when the last antenna is deleted.
	/// </summary>
	private Button _showHideCoverAreaButton1;

	/// <summary>
	/// Canvas whose children are area controls. Delete_Click scans it to count antennas and
	/// renumber them.
	/// </summary>
	private Canvas _areaCanvas;

	/// <summary>
	/// Second copy of the antenna menu. It is mirrored with the context menu by item position, so
	/// its four submenus must stay in the same order.
	/// </summary>
	private MenuItem _antennaMenuItem;

	/// <summary>
	/// Exposed as IsCreateAntenna. While true, the Checked handlers still change the model but skip
	/// the coverage redraw and the tab update.
	/// </summary>
	private bool _suppressRefresh;

	/// <summary>
	/// Exposed as IsCreateMenu. While true, the Checked handlers return at once, so checks set in
	/// code leave the model and the project flag alone.
	/// </summary>
	private bool _isCreatingMenu;

	/// <summary>
	/// Must be set before either menu is built, because both builders read its Tag as an AreaModel
	/// with no null check.
	/// </summary>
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
			return _antennaOkButton;
		}
		set
		{
			_antennaOkButton = value;
		}
	}

	public Button btnShowHideCoverArea
	{
		get
		{
			return _showHideCoverAreaButton;
		}
		set
		{
			_showHideCoverAreaButton = value;
		}
	}

	public Button btnShowHideCoverArea1
	{
		get
		{
			return _showHideCoverAreaButton1;
		}
		set
		{
			_showHideCoverAreaButton1 = value;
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
			return _isCreatingMenu;
		}
		set
		{
			_isCreatingMenu = value;
		}
	}

	public AntennaMenu()
	{
	}

	/// <summary>
	/// Returns a new context menu in the fixed order mode, power, AS, delete. ApplySelection,
	/// ChangeAntennaType and the click handlers all index these positions, so the order cannot
	/// change. The caller is expected to attach the result to the antenna control, because later
	/// mirroring reads GetContentControl().ContextMenu.
	/// </summary>
	public ContextMenu CreateAntennaMenu()
	{
		ContextMenu contextMenu = new ContextMenu();
		MenuItem groupMI = new MenuItem();
		MenuItem subMI = new MenuItem();
		AreaModel areaModel = ParentControl.Tag as AreaModel;
		groupMI.Header = Common.GetWord(StringResolver.Resolve(1491298622));
		// Every area type except SR100 and SR152 gets the SR200-family list. Headers differ
		// between SR200 and the other types, but each position maps to the same type in
		// ChangeAntennaType: 0 Antenna200, 1 Sub200, 2 Main200, then Sync200 and StandAlone200,
		// then the four A types.
		if (areaModel.AreaType != AreaType.SR100 && areaModel.AreaType != AreaType.SR152)
		{
			subMI.Header = ((areaModel.AreaType == AreaType.SR200) ? Common.GetWord(StringResolver.Resolve(1491298457)) : Common.GetWord(StringResolver.Resolve(1491298607)));
			subMI.Checked += new RoutedEventHandler(OnModeItemChecked);
			subMI.Click += new RoutedEventHandler(OnModeItemClick);
			groupMI.Items.Add(subMI);
			subMI = new MenuItem();
			subMI.Header = ((areaModel.AreaType == AreaType.SR200) ? Common.GetWord(StringResolver.Resolve(1491298446)) : Common.GetWord(StringResolver.Resolve(1491298652)));
			subMI.Checked += new RoutedEventHandler(OnModeItemChecked);
			subMI.Click += new RoutedEventHandler(OnModeItemClick);
			groupMI.Items.Add(subMI);
			subMI = new MenuItem();
			subMI.Header = ((areaModel.AreaType == AreaType.SR200) ? Common.GetWord(StringResolver.Resolve(1491298495)) : Common.GetWord(StringResolver.Resolve(1491298637)));
			subMI.Checked += new RoutedEventHandler(OnModeItemChecked);
			subMI.Click += new RoutedEventHandler(OnModeItemClick);
			groupMI.Items.Add(subMI);
			// The Sync200 entry exists only outside English. In English StandAlone200 moves up to
			// position 3, which is why ApplySelection and ChangeAntennaType both treat index 3 by
			// language.
			if (Common.ToolLanguage != Common.Language.EN)
			{
				subMI = new MenuItem();
				subMI.Header = ((areaModel.AreaType == AreaType.SR200) ? Common.GetWord(StringResolver.Resolve(1491298476)) : Common.GetWord(StringResolver.Resolve(1491298626)));
				subMI.Checked += new RoutedEventHandler(OnModeItemChecked);
				subMI.Click += new RoutedEventHandler(OnModeItemClick);
				groupMI.Items.Add(subMI);
			}
			subMI = new MenuItem();
			subMI.Header = ((areaModel.AreaType == AreaType.SR200) ? Common.GetWord(StringResolver.Resolve(1491298525)) : Common.GetWord(StringResolver.Resolve(1491298675)));
			subMI.Checked += new RoutedEventHandler(OnModeItemChecked);
			subMI.Click += new RoutedEventHandler(OnModeItemClick);
			groupMI.Items.Add(subMI);
			// The four A-type entries go at positions 5 to 8 and appear only for SR200A areas
			// outside English. For example, a non-English SR200A area gets 9 mode items and an
			// English one gets 4. OnModeItemClick matches these same four headers by text to run
			// the pair-mode check.
			if (areaModel.AreaType == AreaType.SR200A && Common.ToolLanguage != Common.Language.EN)
			{
				subMI = new MenuItem();
				subMI.Header = Common.GetWord(StringResolver.Resolve(1491298656));
				subMI.Checked += new RoutedEventHandler(OnModeItemChecked);
				subMI.Click += new RoutedEventHandler(OnModeItemClick);
				groupMI.Items.Add(subMI);
				subMI = new MenuItem();
				subMI.Header = Common.GetWord(StringResolver.Resolve(1491298961));
				subMI.Checked += new RoutedEventHandler(OnModeItemChecked);
				subMI.Click += new RoutedEventHandler(OnModeItemClick);
				groupMI.Items.Add(subMI);
				subMI = new MenuItem();
				subMI.Header = Common.GetWord(StringResolver.Resolve(1491298950));
				subMI.Checked += new RoutedEventHandler(OnModeItemChecked);
				subMI.Click += new RoutedEventHandler(OnModeItemClick);
				groupMI.Items.Add(subMI);
				subMI = new MenuItem();
				subMI.Header = Common.GetWord(StringResolver.Resolve(1491298999));
				subMI.Checked += new RoutedEventHandler(OnModeItemChecked);
				subMI.Click += new RoutedEventHandler(OnModeItemClick);
				groupMI.Items.Add(subMI);
			}
		}
		else if (areaModel.AreaType == AreaType.SR152)
		{
			// SR152 areas get three items, which ChangeAntennaType maps by position to Sub152,
			// Main152 and StandAlone152.
			subMI = new MenuItem();
			subMI.Header = Common.GetWord(StringResolver.Resolve(1491298529));
			subMI.Checked += new RoutedEventHandler(OnModeItemChecked);
			subMI.Click += new RoutedEventHandler(OnModeItemClick);
			groupMI.Items.Add(subMI);
			subMI = new MenuItem();
			subMI.Header = Common.GetWord(StringResolver.Resolve(1491298326));
			subMI.Checked += new RoutedEventHandler(OnModeItemChecked);
			subMI.Click += new RoutedEventHandler(OnModeItemClick);
			groupMI.Items.Add(subMI);
			subMI = new MenuItem();
			subMI.Header = Common.GetWord(StringResolver.Resolve(1491298311));
			subMI.Checked += new RoutedEventHandler(OnModeItemChecked);
			subMI.Click += new RoutedEventHandler(OnModeItemClick);
			groupMI.Items.Add(subMI);
		}
		else
		{
			// SR100 areas get three items, which ChangeAntennaType maps by position to Sub100,
			// Main100 and StandAlone100.
			subMI = new MenuItem();
			subMI.Header = Common.GetWord(StringResolver.Resolve(1491298514));
			subMI.Checked += new RoutedEventHandler(OnModeItemChecked);
			subMI.Click += new RoutedEventHandler(OnModeItemClick);
			groupMI.Items.Add(subMI);
			subMI = new MenuItem();
			subMI.Header = Common.GetWord(StringResolver.Resolve(1491298499));
			subMI.Checked += new RoutedEventHandler(OnModeItemChecked);
			subMI.Click += new RoutedEventHandler(OnModeItemClick);
			groupMI.Items.Add(subMI);
			subMI = new MenuItem();
			subMI.Header = Common.GetWord(StringResolver.Resolve(1491298544));
			subMI.Checked += new RoutedEventHandler(OnModeItemChecked);
			subMI.Click += new RoutedEventHandler(OnModeItemClick);
			groupMI.Items.Add(subMI);
		}
		// Checks the item that matches the current type. Setting IsChecked raises Checked, so
		// unless IsCreateMenu is set, OnModeItemChecked also redraws the icon and marks the
		// project changed.
		SelectModeItem(groupMI);
		contextMenu.Items.Add(groupMI);
		// Power list choice: SR200 and SR152 antennas get the four-item list and the rest the
		// five-item list. Since IsSr200Antenna is already true for every type outside the 100 and
		// 152 sets, only the 100 types end up with five items. The item count is what later tells
		// PowerSR200 and PowerSR100 apart.
		groupMI = ((IsSr200Antenna() || IsSr152Antenna()) ? BuildPowerMenu200() : BuildPowerMenu100());
		SelectPowerItem(groupMI);
		contextMenu.Items.Add(groupMI);
		// AS submenu layout: items 0 and 1 set AsDown true or false, item 2 is a Separator, and
		// items 3 and 4 set AsUp true or false. The separator is why the upper pair is addressed
		// as 3 and 4.
		groupMI = new MenuItem();
		subMI = new MenuItem();
		groupMI.Header = Common.GetWord(StringResolver.Resolve(1491298980));
		subMI.Header = Common.GetWord(StringResolver.Resolve(1491298722));
		subMI.Click += new RoutedEventHandler(OnAsItemClick);
		groupMI.Items.Add(subMI);
		subMI = new MenuItem();
		subMI.Header = Common.GetWord(StringResolver.Resolve(1491298733));
		subMI.Click += new RoutedEventHandler(OnAsItemClick);
		groupMI.Items.Add(subMI);
		groupMI.Items.Add(new Separator());
		subMI = new MenuItem();
		subMI.Header = Common.GetWord(StringResolver.Resolve(1491298752));
		subMI.Click += new RoutedEventHandler(OnAsItemClick);
		groupMI.Items.Add(subMI);
		subMI = new MenuItem();
		subMI.Header = Common.GetWord(StringResolver.Resolve(1491298771));
		subMI.Click += new RoutedEventHandler(OnAsItemClick);
		groupMI.Items.Add(subMI);
		contextMenu.Items.Add(groupMI);
		// Delete is a top-level entry with no submenu, so it handles its own Click.
		groupMI = new MenuItem();
		groupMI.Header = Common.GetWord(StringResolver.Resolve(1491299029));
		groupMI.Click += new RoutedEventHandler(Delete_Click);
		contextMenu.Items.Add(groupMI);
		// Syncs the AS checks from the model. If the context menu is not attached yet, or MainMenu
		// has fewer than four items, only this new AS submenu is updated.
		RefreshItemState(contextMenu.Items[2] as MenuItem);
		return contextMenu;
	}

	/// <summary>
	/// This builds the same four submenus as CreateAntennaMenu, in the same order, under
	/// MainMenu. The two copies are mirrored by index.
	/// </summary>
	public void CreateMainMenu(MenuItem menu)
	{
		// Items are appended to menu, so menu must start empty for positions 0 to 3 to line up
		// with the context menu.
		MenuItem groupMI = new MenuItem();
		MenuItem subMI = new MenuItem();
		AreaModel areaModel = ParentControl.Tag as AreaModel;
		groupMI.Header = Common.GetWord(StringResolver.Resolve(1491298622));
		if (areaModel.AreaType != AreaType.SR100 && areaModel.AreaType != AreaType.SR152)
		{
			subMI.Header = ((areaModel.AreaType == AreaType.SR200) ? Common.GetWord(StringResolver.Resolve(1491298457)) : Common.GetWord(StringResolver.Resolve(1491298607)));
			subMI.Checked += new RoutedEventHandler(OnModeItemChecked);
			subMI.Click += new RoutedEventHandler(OnModeItemClick);
			groupMI.Items.Add(subMI);
			subMI = new MenuItem();
			subMI.Header = ((areaModel.AreaType == AreaType.SR200) ? Common.GetWord(StringResolver.Resolve(1491298446)) : Common.GetWord(StringResolver.Resolve(1491298652)));
			subMI.Checked += new RoutedEventHandler(OnModeItemChecked);
			subMI.Click += new RoutedEventHandler(OnModeItemClick);
			groupMI.Items.Add(subMI);
			subMI = new MenuItem();
			subMI.Header = ((areaModel.AreaType == AreaType.SR200) ? Common.GetWord(StringResolver.Resolve(1491298495)) : Common.GetWord(StringResolver.Resolve(1491298637)));
			subMI.Checked += new RoutedEventHandler(OnModeItemChecked);
			subMI.Click += new RoutedEventHandler(OnModeItemClick);
			groupMI.Items.Add(subMI);
			if (Common.ToolLanguage != Common.Language.EN)
			{
				subMI = new MenuItem();
				subMI.Header = ((areaModel.AreaType == AreaType.SR200) ? Common.GetWord(StringResolver.Resolve(1491298476)) : Common.GetWord(StringResolver.Resolve(1491298626)));
				subMI.Checked += new RoutedEventHandler(OnModeItemChecked);
				subMI.Click += new RoutedEventHandler(OnModeItemClick);
				groupMI.Items.Add(subMI);
			}
			subMI = new MenuItem();
			subMI.Header = ((areaModel.AreaType == AreaType.SR200) ? Common.GetWord(StringResolver.Resolve(1491298525)) : Common.GetWord(StringResolver.Resolve(1491298675)));
			subMI.Checked += new RoutedEventHandler(OnModeItemChecked);
			subMI.Click += new RoutedEventHandler(OnModeItemClick);
			groupMI.Items.Add(subMI);
			if (areaModel.AreaType == AreaType.SR200A && Common.ToolLanguage != Common.Language.EN)
			{
				subMI = new MenuItem();
				subMI.Header = Common.GetWord(StringResolver.Resolve(1491298656));
				subMI.Checked += new RoutedEventHandler(OnModeItemChecked);
				subMI.Click += new RoutedEventHandler(OnModeItemClick);
				groupMI.Items.Add(subMI);
				subMI = new MenuItem();
				subMI.Header = Common.GetWord(StringResolver.Resolve(1491298961));
				subMI.Checked += new RoutedEventHandler(OnModeItemChecked);
				subMI.Click += new RoutedEventHandler(OnModeItemClick);
				groupMI.Items.Add(subMI);
				subMI = new MenuItem();
				subMI.Header = Common.GetWord(StringResolver.Resolve(1491298950));
				subMI.Checked += new RoutedEventHandler(OnModeItemChecked);
				subMI.Click += new RoutedEventHandler(OnModeItemClick);
				groupMI.Items.Add(subMI);
				subMI = new MenuItem();
				subMI.Header = Common.GetWord(StringResolver.Resolve(1491298999));
				subMI.Checked += new RoutedEventHandler(OnModeItemChecked);
				subMI.Click += new RoutedEventHandler(OnModeItemClick);
				groupMI.Items.Add(subMI);
			}
		}
		else if (areaModel.AreaType == AreaType.SR152)
		{
			subMI = new MenuItem();
			subMI.Header = Common.GetWord(StringResolver.Resolve(1491298529));
			subMI.Checked += new RoutedEventHandler(OnModeItemChecked);
			subMI.Click += new RoutedEventHandler(OnModeItemClick);
			groupMI.Items.Add(subMI);
			subMI = new MenuItem();
			subMI.Header = Common.GetWord(StringResolver.Resolve(1491298326));
			subMI.Checked += new RoutedEventHandler(OnModeItemChecked);
			subMI.Click += new RoutedEventHandler(OnModeItemClick);
			groupMI.Items.Add(subMI);
			subMI = new MenuItem();
			subMI.Header = Common.GetWord(StringResolver.Resolve(1491298311));
			subMI.Checked += new RoutedEventHandler(OnModeItemChecked);
			subMI.Click += new RoutedEventHandler(OnModeItemClick);
			groupMI.Items.Add(subMI);
		}
		else
		{
			subMI = new MenuItem();
			subMI.Header = Common.GetWord(StringResolver.Resolve(1491298514));
			subMI.Checked += new RoutedEventHandler(OnModeItemChecked);
			subMI.Click += new RoutedEventHandler(OnModeItemClick);
			groupMI.Items.Add(subMI);
			subMI = new MenuItem();
			subMI.Header = Common.GetWord(StringResolver.Resolve(1491298499));
			subMI.Checked += new RoutedEventHandler(OnModeItemChecked);
			subMI.Click += new RoutedEventHandler(OnModeItemClick);
			groupMI.Items.Add(subMI);
			subMI = new MenuItem();
			subMI.Header = Common.GetWord(StringResolver.Resolve(1491298544));
			subMI.Checked += new RoutedEventHandler(OnModeItemChecked);
			subMI.Click += new RoutedEventHandler(OnModeItemClick);
			groupMI.Items.Add(subMI);
		}
		// Same mode check as in the context menu. It raises Checked too, so the IsCreateMenu rule
		// applies here as well.
		SelectModeItem(groupMI);
		menu.Items.Add(groupMI);
		groupMI = ((IsSr200Antenna() || IsSr152Antenna()) ? BuildPowerMenu200() : BuildPowerMenu100());
		SelectPowerItem(groupMI);
		menu.Items.Add(groupMI);
		groupMI = new MenuItem();
		subMI = new MenuItem();
		groupMI.Header = Common.GetWord(StringResolver.Resolve(1491298980));
		subMI.Header = Common.GetWord(StringResolver.Resolve(1491298722));
		subMI.Click += new RoutedEventHandler(OnAsItemClick);
		groupMI.Items.Add(subMI);
		subMI = new MenuItem();
		subMI.Header = Common.GetWord(StringResolver.Resolve(1491298733));
		subMI.Click += new RoutedEventHandler(OnAsItemClick);
		groupMI.Items.Add(subMI);
		groupMI.Items.Add(new Separator());
		subMI = new MenuItem();
		subMI.Header = Common.GetWord(StringResolver.Resolve(1491298752));
		subMI.Click += new RoutedEventHandler(OnAsItemClick);
		groupMI.Items.Add(subMI);
		subMI = new MenuItem();
		subMI.Header = Common.GetWord(StringResolver.Resolve(1491298771));
		subMI.Click += new RoutedEventHandler(OnAsItemClick);
		groupMI.Items.Add(subMI);
		menu.Items.Add(groupMI);
		groupMI = new MenuItem();
		groupMI.Header = Common.GetWord(StringResolver.Resolve(1491299029));
		groupMI.Click += new RoutedEventHandler(Delete_Click);
		menu.Items.Add(groupMI);
		// If menu is MainMenu and the context menu is already attached, MainMenu now has four
		// items, so both AS copies are synced from the model.
		RefreshItemState(menu.Items[2] as MenuItem);
	}

	/// <summary>
	/// Builds four power items whose position is cast straight to PowerSR200 in ApplyPower, so the
	/// order must follow that enum. Main200, Sync200 and Main200A show one set of headers and every
	/// other type shows the other set. The values behind the positions are the same.
	/// </summary>
	private MenuItem BuildPowerMenu200()
	{
		MenuItem powerMenu = new MenuItem
		{
			Header = Common.GetWord(StringResolver.Resolve(1491299018))
		};
		// Reads the antenna type from the antenna control's Tag to choose the header set. A Tag
		// that is not an AntennaModel gives a null model here.
		AntennaModel model = GetContentControl().Tag as AntennaModel;
		MenuItem item = new MenuItem();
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
	/// Builds five power items. The count of five is what ApplySelection action 4 and ApplyPower
	/// use to pick PowerSR100, and each position is cast directly to that enum.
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

	/// <summary>
	/// Turns the clicked power item into the only checked sibling. Checking raises
	/// OnPowerItemChecked, which stores the power through ApplyPower, so the model changes along
	/// the Checked path and not in this method.
	/// </summary>
	private void OnPowerItemClick(object sender, RoutedEventArgs e)
	{
		MenuItem clickedItem = sender as MenuItem;
		MenuItem powerMenu;
		foreach (MenuItem sibling in (clickedItem.Parent as MenuItem).Items)
		{
			sibling.IsChecked = sibling.Equals(clickedItem);
		}
		// A click inside the top-level context menu is mirrored into MainMenu, and a click
		// inside MainMenu is mirrored into the context menu. Position 1 of each is the
		// power submenu.
		if (!((clickedItem.Parent as MenuItem).Parent is MenuItem))
		{
			powerMenu = MainMenu.Items[1] as MenuItem;
		}
		else
		{
			powerMenu = GetContentControl().ContextMenu.Items[1] as MenuItem;
		}
		// Copies the position into the other menu's power list. For example, clicking item 2
		// checks only item 2 there. That check raises Checked on the mirror item as well, which
		// applies the same power value again.
		int index = (clickedItem.Parent as MenuItem).Items.IndexOf(clickedItem);
		for (int i = 0; i < powerMenu.Items.Count; i++)
		{
			(powerMenu.Items[i] as MenuItem).IsChecked = i == index;
		}
	}

	/// <summary>
	/// Action 0 checks the mode item that matches the model's current antenna type.
	/// </summary>
	public void SelectModeItem(MenuItem modeMenu)
	{
		ApplySelection(modeMenu, 0);
	}

	/// <summary>
	/// Changes the antenna type from a click on a mode item. Errors are shown in a message box
	/// rather than passed on.
	/// </summary>
	private void OnModeItemClick(object sender, RoutedEventArgs e)
	{
		try
		{
			MenuItem menuItem = sender as MenuItem;
			// The four A-type entries are recognised by comparing their header text, so a change
			// to those headers must also be made in both menu builders.
			if (menuItem.Header.Equals(Common.GetWord(StringResolver.Resolve(1491298656))) || menuItem.Header.Equals(Common.GetWord(StringResolver.Resolve(1491298961))) || menuItem.Header.Equals(Common.GetWord(StringResolver.Resolve(1491298950))) || menuItem.Header.Equals(Common.GetWord(StringResolver.Resolve(1491298999))))
			{
				// If the pair-mode count check on the area canvas fails, an error dialog is shown
				// and nothing is changed.
				if (!Common.CheckPairModeAntennaCount(ParentControl.Content as Canvas))
				{
					new ErrorDlg(Common.GetWord(StringResolver.Resolve(1491299252)))
					{
						Owner = Common.MainWindow
					}.ShowDialog();
					return;
				}
			}
			// Action 1 maps the item's position to a new type and mirrors the check mark into the
			// other copy.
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
			// Action 2 redraws the icon and label for the model's type. ChangeAntennaType writes
			// the new type before it checks any item, so this handler already sees the new type.
			ApplySelection(sender, 2);
			// IsCreateAntenna skips the range-circle redraw and tab update during bulk changes,
			// but the design is still flagged as modified.
			if (!IsCreateAntenna)
			{
				// The coverage range is redrawn only while coverage display is on and the control
				// carries a model.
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

	/// <summary>
	/// Stores the chosen power whenever a power item becomes checked, whether by a click, by
	/// mirroring or by initial selection, unless IsCreateMenu is set.
	/// </summary>
	private void OnPowerItemChecked(object sender, RoutedEventArgs e)
	{
		try
		{
			if (IsCreateMenu)
			{
				return;
			}
			// Action 3 writes the power to the model and updates the power label on the antenna.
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

	/// <summary>
	/// Action 4 checks the power item that matches the stored power. The matching nullable power
	/// must hold a value, because .Value is read directly.
	/// </summary>
	public void SelectPowerItem(MenuItem powerMenu)
	{
		ApplySelection(powerMenu, 4);
	}

	/// <summary>
	/// AS items have no Checked handler, so the model is updated here directly on click through
	/// action 5.
	/// </summary>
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

	/// <summary>
	/// Action 6 sets the AS check marks from AsDown and AsUp.
	/// </summary>
	public void RefreshItemState(MenuItem asMenu)
	{
		ApplySelection(asMenu, 6);
	}

	/// <summary>
	/// This is a shared dispatcher keyed by action. 0 checks the current mode, 1 changes the type, 2
	/// redraws the icon, 3 applies power, 4 checks the current power, 5 handles AS clicks and 6
	/// syncs the AS checks. It does nothing unless the content control carries an AntennaModel.
	/// </summary>
	private void ApplySelection(object sender, int action)
	{
		// Every action needs the antenna model. A missing control, a missing Tag or a Tag of
		// another type makes the call do nothing.
		if (GetContentControl() != null && GetContentControl().Tag != null)
		{
			AntennaModel antennaModel = GetContentControl().Tag as AntennaModel;
			if (antennaModel == null)
			{
				return;
			}
			MenuItem menuItem = sender as MenuItem;
			switch (action)
			{
			default:
				return;
			case 0:
			{
				// Maps the antenna type to its position in the mode list built for the area, then
				// checks that item. Unknown types fall back to 0. Example: Sub100 in an SR100 area
				// gives 0, Main152 gives 1, and StandAlone200A outside English gives 8.
				int modeIndex;
				// English mode lists have no A entries, so an A type is rewritten in the model
				// itself to its plain type. For example, Main200A becomes Main200 and gets index
				// 2.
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
					modeIndex = 0;
				}
				else if (antennaModel.AntennaType == AntennaType.Sub200)
				{
					modeIndex = 1;
				}
				else if (antennaModel.AntennaType == AntennaType.Main200)
				{
					modeIndex = 2;
				}
				else if (antennaModel.AntennaType == AntennaType.Sync200)
				{
					modeIndex = 3;
				}
				else if (antennaModel.AntennaType == AntennaType.StandAlone200)
				{
					// Without the Sync200 entry, StandAlone200 sits at position 3 in English and
					// at 4 otherwise.
					if (Common.ToolLanguage == Common.Language.EN)
					{
						modeIndex = 3;
					}
					else
					{
						modeIndex = 4;
					}
				}
				else if (antennaModel.AntennaType == AntennaType.Antenna200A)
				{
					modeIndex = 5;
				}
				else if (antennaModel.AntennaType == AntennaType.Sub200A)
				{
					modeIndex = 6;
				}
				else if (antennaModel.AntennaType == AntennaType.Main200A)
				{
					modeIndex = 7;
				}
				else if (antennaModel.AntennaType == AntennaType.StandAlone200A)
				{
					modeIndex = 8;
				}
				else if (antennaModel.AntennaType == AntennaType.Sub100)
				{
					modeIndex = 0;
				}
				else if (antennaModel.AntennaType == AntennaType.Main100)
				{
					modeIndex = 1;
				}
				else if (antennaModel.AntennaType == AntennaType.StandAlone100)
				{
					modeIndex = 2;
				}
				else if (antennaModel.AntennaType == AntennaType.Sub152)
				{
					modeIndex = 0;
				}
				else if (antennaModel.AntennaType == AntennaType.Main152)
				{
					modeIndex = 1;
				}
				else if (antennaModel.AntennaType == AntennaType.StandAlone152)
				{
					modeIndex = 2;
				}
				else
				{
					modeIndex = 0;
				}
				(menuItem.Items[modeIndex] as MenuItem).IsChecked = true;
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
			// A power list with fewer than five items is the SR200 list. Example: with PowerSR200
			// cast to 1, item 1 of the four is checked.
			case 4:
				if (menuItem.Items.Count < 5)
				{
					(menuItem.Items[(int)antennaModel.PowerSR200.Value] as MenuItem).IsChecked = true;
				}
				else
				{
					(menuItem.Items[(int)antennaModel.PowerSR100.Value] as MenuItem).IsChecked = true;
				}
				break;
			// Clicks go to the AS submenu of whichever copy the item is in, and the other copy is
			// mirrored. Example: clicking position 1 sets AsDown to false and checks item 1 and
			// unchecks item 0 in both copies. Clicking position 4 sets AsUp to false.
			case 5:
			{
				MenuItem clickedAsMenu;
				MenuItem mirrorAsMenu;
				if (!((menuItem.Parent as MenuItem).Parent is MenuItem))
				{
					clickedAsMenu = GetContentControl().ContextMenu.Items[2] as MenuItem;
					mirrorAsMenu = MainMenu.Items[2] as MenuItem;
				}
				else
				{
					clickedAsMenu = MainMenu.Items[2] as MenuItem;
					mirrorAsMenu = GetContentControl().ContextMenu.Items[2] as MenuItem;
				}
				int clickedIndex = (menuItem.Parent as MenuItem).Items.IndexOf(menuItem);
				if (clickedIndex < 2)
				{
					antennaModel.AsDown = clickedIndex == 0;
					(clickedAsMenu.Items[0] as MenuItem).IsChecked = clickedIndex == 0;
					(clickedAsMenu.Items[1] as MenuItem).IsChecked = 1 == clickedIndex;
					(mirrorAsMenu.Items[0] as MenuItem).IsChecked = clickedIndex == 0;
					(mirrorAsMenu.Items[1] as MenuItem).IsChecked = 1 == clickedIndex;
				}
				else
				{
					antennaModel.AsUp = clickedIndex == 3;
					(clickedAsMenu.Items[3] as MenuItem).IsChecked = 3 == clickedIndex;
					(clickedAsMenu.Items[4] as MenuItem).IsChecked = 4 == clickedIndex;
					(mirrorAsMenu.Items[3] as MenuItem).IsChecked = 3 == clickedIndex;
					(mirrorAsMenu.Items[4] as MenuItem).IsChecked = 4 == clickedIndex;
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

	/// <summary>
	/// Sets the two AS pairs from the model. item must be an AS submenu with MenuItems at 0, 1, 3
	/// and 4 and the separator at 2.
	/// </summary>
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

	/// <summary>
	/// Maps the clicked mode position to an antenna type for the area, rebuilds the power submenus
	/// for SR200-family areas, and mirrors the mode check into the other copy.
	/// </summary>
	private void ChangeAntennaType(MenuItem sender, AntennaModel model)
	{
		int index = (sender.Parent as MenuItem).Items.IndexOf(sender);
		if (ParentControl != null && ParentControl.Tag != null)
		{
			AreaModel areaModel = ParentControl.Tag as AreaModel;
			if (areaModel != null)
			{
				// Example: position 1 gives Main100 in SR100, Main152 in SR152 and Sub200
				// otherwise. Position 3 gives StandAlone200 in English and Sync200 otherwise. A
				// position above 8 leaves the type unchanged.
				switch (index)
				{
				case 0:
					if (areaModel.AreaType == AreaType.SR100)
					{
						model.AntennaType = AntennaType.Sub100;
					}
					else if (areaModel.AreaType == AreaType.SR152)
					{
						model.AntennaType = AntennaType.Sub152;
					}
					else
					{
						model.AntennaType = AntennaType.Antenna200;
					}
					break;
				case 1:
					if (areaModel.AreaType == AreaType.SR100)
					{
						model.AntennaType = AntennaType.Main100;
					}
					else if (areaModel.AreaType == AreaType.SR152)
					{
						model.AntennaType = AntennaType.Main152;
					}
					else
					{
						model.AntennaType = AntennaType.Sub200;
					}
					break;
				case 2:
					if (areaModel.AreaType == AreaType.SR100)
					{
						model.AntennaType = AntennaType.StandAlone100;
					}
					else if (areaModel.AreaType == AreaType.SR152)
					{
						model.AntennaType = AntennaType.StandAlone152;
					}
					else
					{
						model.AntennaType = AntennaType.Main200;
					}
					break;
				case 3:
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
				if (areaModel.AreaType != AreaType.SR100 && areaModel.AreaType != AreaType.SR152)
				{
					// Only the SR200-family areas rebuild the power submenu here. Position 1 in
					// both the context menu and MainMenu is the power submenu, so both
					// copies are removed and reinserted together to keep the two menus in step.
					GetContentControl().ContextMenu.Items.RemoveAt(1);
					MainMenu.Items.RemoveAt(1);
					if (areaModel.AreaType == AreaType.SR100 && model.AntennaType != AntennaType.Sync200)
					{
						MenuItem contextPowerMenu = BuildPowerMenu100();
						if (!model.PowerSR100.HasValue)
						{
							// An unset SR100 power defaults to MinusOne before the item at that
							// position is checked.
							model.PowerSR100 = PowerSR100.MinusOne;
						}
						(contextPowerMenu.Items[(int)model.PowerSR100.Value] as MenuItem).IsChecked = true;
						GetContentControl().ContextMenu.Items.Insert(1, contextPowerMenu);
						MenuItem mainPowerMenu = BuildPowerMenu100();
						(mainPowerMenu.Items[(int)model.PowerSR100.Value] as MenuItem).IsChecked = true;
						MainMenu.Items.Insert(1, mainPowerMenu);
					}
					else
					{
						// An unset SR200 power defaults to Middle. Checking an item in each new
						// list raises OnPowerItemChecked, which writes the power back through
						// ApplyPower unless IsCreateMenu is set.
						MenuItem contextPowerMenu = BuildPowerMenu200();
						if (!model.PowerSR200.HasValue)
						{
							model.PowerSR200 = PowerSR200.Middle;
						}
						(contextPowerMenu.Items[(int)model.PowerSR200.Value] as MenuItem).IsChecked = true;
						GetContentControl().ContextMenu.Items.Insert(1, contextPowerMenu);
						MenuItem mainPowerMenu = BuildPowerMenu200();
						(mainPowerMenu.Items[(int)model.PowerSR200.Value] as MenuItem).IsChecked = true;
						MainMenu.Items.Insert(1, mainPowerMenu);
					}
				}
				SetMenuChecked(sender);
				MenuItem modeMenu;
				// Picks the mode submenu of the other copy. The power lists were replaced at
				// position 1 before this, so position 0 still holds the mode list.
				if (!((sender.Parent as MenuItem).Parent is MenuItem))
				{
					modeMenu = MainMenu.Items[0] as MenuItem;
				}
				else
				{
					modeMenu = GetContentControl().ContextMenu.Items[0] as MenuItem;
				}
				// Example: position 2 checks only item 2 in the mirror. Each newly checked item
				// raises OnModeItemChecked, which redraws the icon again.
				for (int i = 0; i < modeMenu.Items.Count; i++)
				{
					(modeMenu.Items[i] as MenuItem).IsChecked = i == index;
				}
			}
		}
	}

	/// <summary>
	/// Replaces the icon shape and the type label in the antenna control. The control's Content is
	/// a Grid whose child 0 is a StackPanel holding the icon at 0, the type label at 1 and, as
	/// ApplyPower expects, a power label at 3.
	/// </summary>
	private void UpdateAntennaIcon(AntennaModel model)
	{
		if (GetContentControl().Content == null)
		{
			return;
		}
		StackPanel stackPanel = (GetContentControl().Content as Grid).Children[0] as StackPanel;
		AreaModel areaModel = ParentControl.Tag as AreaModel;
		if (stackPanel == null)
		{
			return;
		}
		// The label is taken before the icon is removed, because removing the icon shifts it from
		// index 1 to 0.
		TextBlock textBlock = stackPanel.Children[1] as TextBlock;
		stackPanel.Children.RemoveAt(0);
		// SR200-family types outside the A set show no label in English, and otherwise a label
		// chosen by whether the area is SR200. A types always show one fixed label, and 100 and
		// 152 types share another. The shape follows the role: circle, polygon or square, with
		// combined shapes for the A types.
		switch (model.AntennaType)
		{
		default:
			return;
		case AntennaType.Antenna200:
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
			stackPanel.Children.Insert(0, CreatePolygonIcon(model.AntennaType));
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
			stackPanel.Children.Insert(0, CreatePolygonIcon(model.AntennaType));
			break;
		case AntennaType.Main100:
			textBlock.Text = Common.GetWord(StringResolver.Resolve(1491299275));
			stackPanel.Children.Insert(0, CreateRectangleIcon());
			break;
		case AntennaType.StandAlone100:
			textBlock.Text = Common.GetWord(StringResolver.Resolve(1491299275));
			stackPanel.Children.Insert(0, CreatePolygonIcon(model.AntennaType));
			break;
		case AntennaType.Sub152:
			textBlock.Text = Common.GetWord(StringResolver.Resolve(1491299275));
			stackPanel.Children.Insert(0, CreatePolygonIcon(model.AntennaType));
			break;
		case AntennaType.Main152:
			textBlock.Text = Common.GetWord(StringResolver.Resolve(1491299275));
			stackPanel.Children.Insert(0, CreateRectangleIcon());
			break;
		case AntennaType.StandAlone152:
			textBlock.Text = Common.GetWord(StringResolver.Resolve(1491299275));
			stackPanel.Children.Insert(0, CreatePolygonIcon(model.AntennaType));
			break;
		}
	}

	/// <summary>
	/// A 10 by 10 filled circle with a 5 unit gap to its right. Hit testing is off so clicks reach
	/// the antenna control.
	/// </summary>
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

	/// <summary>
	/// The shape depends on kind. Sub types get a triangle. Sync200 gets points joined in the order
	/// (1,1), (1,10), (9,1), (9,10), whose diagonals cross into a bow-tie. Every other type gets a
	/// diamond touching the middle of each side of the 10 by 10 box.
	/// </summary>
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
		switch (kind)
		{
		case AntennaType.Sub200:
		case AntennaType.Sub100:
		case AntennaType.Sub152:
			polygon.Points.Add(new Point(5.0, 1.0));
			polygon.Points.Add(new Point(0.0, 9.0));
			polygon.Points.Add(new Point(9.0, 9.0));
			break;
		default:
			if (kind == AntennaType.Sync200)
			{
				polygon.Points.Add(new Point(1.0, 1.0));
				polygon.Points.Add(new Point(1.0, 10.0));
				polygon.Points.Add(new Point(9.0, 1.0));
				polygon.Points.Add(new Point(9.0, 10.0));
			}
			else
			{
				polygon.Points.Add(new Point(5.0, 0.0));
				polygon.Points.Add(new Point(0.0, 5.0));
				polygon.Points.Add(new Point(5.0, 10.0));
				polygon.Points.Add(new Point(10.0, 5.0));
			}
			break;
		}
		return polygon;
	}

	/// <summary>
	/// A 10 by 10 filled square, styled like the circle icon.
	/// </summary>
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

	/// <summary>
	/// Two circles of radius 5 centred at (5,5) and (10,10). They overlap and extend the icon to 15
	/// units. Nonzero fill paints the overlap as well.
	/// </summary>
	private Path CreateDoubleEllipseIcon()
	{
		Path path = new Path();
		path.Stroke = Brushes.Black;
		path.StrokeThickness = 1.0;
		path.Fill = Brushes.DeepSkyBlue;
		EllipseGeometry geom = new EllipseGeometry(new Point(5.0, 5.0), 5.0, 5.0);
		EllipseGeometry geom2 = new EllipseGeometry(new Point(10.0, 10.0), 5.0, 5.0);
		GeometryGroup geometryGroup = new GeometryGroup();
		geometryGroup.FillRule = FillRule.Nonzero;
		geometryGroup.Children.Add(geom);
		geometryGroup.Children.Add(geom2);
		path.Data = geometryGroup;
		path.Margin = new Thickness(0.0, 0.0, 5.0, 0.0);
		return path;
	}

	/// <summary>
	/// A triangle from (5,0) down to (0,10) and (10,10), plus a circle of radius 5 centred on the
	/// triangle's lower right corner.
	/// </summary>
	private Path CreateTriangleEllipseIcon()
	{
		Path path = new Path();
		path.Stroke = Brushes.Black;
		path.StrokeThickness = 1.0;
		path.Fill = Brushes.DeepSkyBlue;
		PathFigure figure;
		LineSegment lineSegment;
		GeometryGroup geometryGroup;
		PathGeometry pathGeometry = new PathGeometry();
		figure = new PathFigure();
		figure.StartPoint = new Point(5.0, 0.0);
		figure.IsClosed = true;
		lineSegment = new LineSegment(new Point(0.0, 10.0), true);
		figure.Segments.Add(lineSegment);
		lineSegment = new LineSegment(new Point(10.0, 10.0), true);
		figure.Segments.Add(lineSegment);
		pathGeometry.Figures.Add(figure);
		figure = new PathFigure();
		figure.StartPoint = new Point(5.0, 0.0);
		figure.IsClosed = true;
		lineSegment = new LineSegment(new Point(0.0, 10.0), true);
		figure.Segments.Add(lineSegment);
		lineSegment = new LineSegment(new Point(10.0, 10.0), true);
		figure.Segments.Add(lineSegment);
		pathGeometry.Figures.Add(figure);
		EllipseGeometry geom = new EllipseGeometry(new Point(10.0, 10.0), 5.0, 5.0);
		geometryGroup = new GeometryGroup();
		geometryGroup.FillRule = FillRule.Nonzero;
		geometryGroup.Children.Add(pathGeometry);
		geometryGroup.Children.Add(geom);
		path.Data = geometryGroup;
		path.Margin = new Thickness(0.0, 0.0, 5.0, 0.0);
		return path;
	}

	/// <summary>
	/// A square from (0,0) to (10,10) with a circle of radius 5 centred on its lower right corner.
	/// </summary>
	private Path CreateRectangleEllipseIcon()
	{
		Path path = new Path();
		path.Stroke = Brushes.Black;
		path.StrokeThickness = 1.0;
		path.Fill = Brushes.DeepSkyBlue;
		RectangleGeometry geom = new RectangleGeometry(new Rect(new Point(0.0, 0.0), new Point(10.0, 10.0)));
		EllipseGeometry geom2 = new EllipseGeometry(new Point(10.0, 10.0), 5.0, 5.0);
		GeometryGroup geometryGroup = new GeometryGroup();
		geometryGroup.FillRule = FillRule.Nonzero;
		geometryGroup.Children.Add(geom);
		geometryGroup.Children.Add(geom2);
		path.Data = geometryGroup;
		path.Margin = new Thickness(0.0, 0.0, 5.0, 0.0);
		return path;
	}

	/// <summary>
	/// Two diamonds. The second is the first moved by (2,5): (5,0), (0,5), (5,10), (10,5) and then
	/// (7,5), (2,10), (7,15), (12,10).
	/// </summary>
	private Path CreateDoubleDiamondIcon()
	{
		Path path = new Path();
		path.Stroke = Brushes.Black;
		path.StrokeThickness = 1.0;
		path.Fill = Brushes.DeepSkyBlue;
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
		path.Data = geometryGroup;
		path.Margin = new Thickness(0.0, 0.0, 5.0, 0.0);
		return path;
	}

	/// <summary>
	/// The clicked item's position is used as the power value. The model changes only when the
	/// antenna control shows a StackPanel whose child 3 is a TextBlock.
	/// </summary>
	private void ApplyPower(MenuItem sender)
	{
		MenuItem menuItem = sender.Parent as MenuItem;
		int power = menuItem.Items.IndexOf(sender);
		if (GetContentControl().Content != null)
		{
			StackPanel stackPanel = (GetContentControl().Content as Grid).Children[0] as StackPanel;
			AntennaModel model = GetContentControl().Tag as AntennaModel;
			if (stackPanel != null && stackPanel.Children[3] is TextBlock textBlock)
			{
				// The four-item list writes PowerSR200 and clears PowerSR100, and the five-item
				// branch does the reverse, so after this at most one of the two holds a value. A
				// position outside the enum leaves the label unchanged after the model is written.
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

	/// <summary>
	/// True for any antenna type outside the three 100 types and three 152 types, which includes
	/// the A types. False when the control has no AntennaModel.
	/// </summary>
	private bool IsSr200Antenna()
	{
		if (GetContentControl() != null && GetContentControl().Tag != null && GetContentControl().Tag is AntennaModel antennaModel && antennaModel.AntennaType != AntennaType.Main100 && antennaModel.AntennaType != AntennaType.Sub100 && antennaModel.AntennaType != AntennaType.StandAlone100 && antennaModel.AntennaType != AntennaType.Main152 && antennaModel.AntennaType != AntennaType.Sub152 && antennaModel.AntennaType != AntennaType.StandAlone152)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// True only for Main152, Sub152 and StandAlone152.
	/// </summary>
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

	/// <summary>
	/// Deletes the antenna after pushing an undo record, then renumbers the other antennas, empties
	/// MainMenu and disables controls when no antenna is left.
	/// </summary>
	public void Delete_Click(object sender, RoutedEventArgs e)
	{
		try
		{
			int i;
			int antennaCount;
			AntennaModel antennaModel = GetContentControl().Tag as AntennaModel;
			// The undo record is built before BaseDelete_Click runs, so it captures the control
			// and its position. Top falls back to the control's visual offset when Canvas.Top is
			// unset (NaN).
			RevokeModel revokeModel = new RevokeModel
			{
				IsArea = false,
				IsMove = false,
				AreaID = antennaModel.AreaID,
				AreaNumber = antennaModel.AreaNumber,
				RemovedControl = GetContentControl(),
				Left = Canvas.GetLeft(GetContentControl()),
				Top = double.IsNaN(Canvas.GetTop(GetContentControl())) ? VisualTreeHelper.GetOffset(GetContentControl()).Y : Canvas.GetTop(GetContentControl())
			};
			Common.REVOKE_CONTROLS_STACK.Push(revokeModel);
			BaseDelete_Click(sender, e);
			antennaCount = 0;
			for (i = 0; i < CanvasAntenna.Children.Count; i++)
			{
				ContentControl areaControl = CanvasAntenna.Children[i] as ContentControl;
				if (areaControl == null || areaControl.Content == null)
				{
					continue;
				}
				Canvas areaCanvas = areaControl.Content as Canvas;
				if (areaCanvas == null)
				{
					continue;
				}
				// Each area canvas is taken to hold one child that is not an antenna. Summing
				// Count - 1 over all areas counts the antennas left, and zero disables the antenna
				// check button and the two coverage show/hide buttons.
				antennaCount += areaCanvas.Children.Count - 1;
				// Antennas are renumbered only in the area that held the deleted one. Example:
				// deleting number 2 of 1 to 4 turns 3 and 4 into 2 and 3.
				if ((areaControl.Tag as AreaModel).Number != revokeModel.AreaNumber)
				{
					continue;
				}
				for (int j = 0; j < areaCanvas.Children.Count; j++)
				{
					ContentControl antennaControl = areaCanvas.Children[j] as ContentControl;
					if (antennaControl == null)
					{
						continue;
					}
					AntennaModel otherAntenna = antennaControl.Tag as AntennaModel;
					if (otherAntenna.Number > antennaModel.Number)
					{
						otherAntenna.Number--;
					}
				}
			}
			// MainMenu is emptied and disabled after deletion. CreateMainMenu must refill it
			// before its positions can be mirrored again, and the Count < 4 guard in action 6
			// depends on this empty state.
			MainMenu.IsEnabled = false;
			MainMenu.Items.Clear();
			if (antennaCount == 0)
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
		// MainMenu must sit inside a MainWnd for this lookup to return the window whose tabs are
		// changed.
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
