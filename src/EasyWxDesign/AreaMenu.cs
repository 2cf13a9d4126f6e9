/*
 * Builds the right-click menu for one design area, and a matching copy inside the main window's
 * menu, so the user can set the area's system type, antenna mode and mic location, edit its
 * transit loss or delete it. Each option's Checked handler passes a type code to MenuCommon.
 * MenuCommon writes the choice onto the AreaModel kept in SenderControl.Tag, then refreshes the
 * same items in the other menu so both show the same checks. Codes 0 to 2 apply a choice, and
 * codes 3 to 13 only copy the model's state into one item's IsChecked. After any change,
 * EndAreaModification sends the main window back to its first tab, disables the analysis, antenna
 * and report tabs and marks the project as changed. Deleting an area also pushes an undo entry,
 * renumbers the remaining areas and trims the main menu.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Image = System.Windows.Controls.Image;
using System.Windows.Markup;
using Microsoft.Win32;
using Point = System.Windows.Point;

namespace EasyWxDesign
{
    /// <summary>
    /// Every handler acts on SenderControl, inherited from BaseMenu, and expects its Tag to be an
    /// AreaModel and its Content a Canvas whose first child is the area's label TextBlock.
    /// </summary>
    public class AreaMenu : BaseMenu
    {
        #region 属性
        /// <summary>
        /// Areas in display order; Delete_Click renumbers each area to its 1-based position in this
        /// list.
        /// </summary>
        public List<ContentControl> AreaList { get; set; }

        public Button BtnComplete { get; set; }

        /// <summary>
        /// Lives in a MainWnd window, which EndAreaModification and Delete_Click reach through
        /// Window.GetWindow. MenuCommon expects its system, antenna and mic submenus at indexes 2,
        /// 3 and 4.
        /// </summary>
        public MenuItem MainMenu { get; set; }

        /// <summary>
        /// Disabled, together with the two show/hide buttons, by EndAreaModification once no area
        /// canvas holds any ContentControl child.
        /// </summary>
        public Button BtnAnttenaOK { get; set; }

        public Button btnShowHideCoverArea { get; set; }
        public Button btnShowHideCoverArea1 { get; set; }
        #endregion

        #region Public methods 公开方法(对象方法、类方法、工具方法)
        /// <summary>
        /// 创建右键菜单
        /// </summary>
        public ContextMenu CreateMenu()
        {
            // Top-level order matters: system at 0, antenna at 1, mic location at 2, transit loss
            // at 3 and delete at 4, because MenuCommon reaches these submenus by index.
            ContextMenu cm = new ContextMenu();

            MenuItem systemMI = new MenuItem();
            systemMI.Header = Common.GetWord("wID_1056");
            MenuItem subMI = new MenuItem();
            subMI.Header = Common.GetWord("wID_1193");
            // MenuCommon runs before the Checked handler is attached, so setting the initial
            // IsChecked from the area's model does not count as a user choice. This needs
            // SenderControl to be set already; without it the item starts unchecked.
            MenuCommon(subMI, 12);
            subMI.Checked += SetSystem_Checked;
            subMI.Click += SubItem_Click;
            systemMI.Items.Add(subMI);
            // Only the Japanese UI gets the SR200, SR152 and SR100 choices, in that order after
            // SR200A. Case 0 of MenuCommon maps positions 0 to 3 to exactly these types.
            if (Common.ToolLanguage == Common.Language.JP)
            {
                subMI = new MenuItem();
                subMI.Header = Common.GetWord("wID_1057");
                MenuCommon(subMI, 3);
                subMI.Checked += SetSystem_Checked;
                subMI.Click += SubItem_Click;
                systemMI.Items.Add(subMI);

                subMI = new MenuItem();
                subMI.Header = Common.GetWord("wID_1402");
                MenuCommon(subMI, 13);
                subMI.Checked += SetSystem_Checked;
                subMI.Click += SubItem_Click;
                systemMI.Items.Add(subMI);

                subMI = new MenuItem();
                subMI.Header = Common.GetWord("wID_1058");
                MenuCommon(subMI, 4);
                subMI.Checked += SetSystem_Checked;
                subMI.Click += SubItem_Click;
                systemMI.Items.Add(subMI);
            }

            cm.Items.Add(systemMI);

            // The border item must stay at position 1: case 1 treats position 1 as "border on",
            // and cases 0 and 6 hide it for SR100 areas.
            MenuItem antennaMI = new MenuItem();
            antennaMI.Header = Common.GetWord("wID_1061");

            subMI = new MenuItem();
            subMI.Header = Common.GetWord("wID_1062");
            MenuCommon(subMI, 5);
            subMI.Checked += SetAntenna_Checked;
            subMI.Click += SubItem_Click;
            antennaMI.Items.Add(subMI);

            subMI = new MenuItem();
            subMI.Header = Common.GetWord("wID_1063");
            MenuCommon(subMI, 6);
            subMI.Checked += SetAntenna_Checked;
            subMI.Click += SubItem_Click;
            antennaMI.Items.Add(subMI);

            cm.Items.Add(antennaMI);

            // Item order All, Top, Bottom, Right, Left is cast straight to Common.MicLocation by
            // position in case 2.
            MenuItem micLoactionMI = new MenuItem();
            micLoactionMI.Header = Common.GetWord("wID_1064");

            subMI = new MenuItem();
            subMI.Header = Common.GetWord("wID_1065");
            MenuCommon(subMI, 7);
            subMI.Checked += SetMicLocation_Checked;
            subMI.Click += SubItem_Click;
            micLoactionMI.Items.Add(subMI);

            subMI = new MenuItem();
            subMI.Header = Common.GetWord("wID_1066");
            MenuCommon(subMI, 8);
            subMI.Checked += SetMicLocation_Checked;
            subMI.Click += SubItem_Click;
            micLoactionMI.Items.Add(subMI);

            subMI = new MenuItem();
            subMI.Header = Common.GetWord("wID_1067");
            MenuCommon(subMI, 9);
            subMI.Checked += SetMicLocation_Checked;
            subMI.Click += SubItem_Click;
            micLoactionMI.Items.Add(subMI);

            subMI = new MenuItem();
            subMI.Header = Common.GetWord("wID_1068");
            MenuCommon(subMI, 10);
            subMI.Checked += SetMicLocation_Checked;
            subMI.Click += SubItem_Click;
            micLoactionMI.Items.Add(subMI);

            subMI = new MenuItem();
            subMI.Header = Common.GetWord("wID_1069");
            MenuCommon(subMI, 11);
            subMI.Checked += SetMicLocation_Checked;
            subMI.Click += SubItem_Click;
            micLoactionMI.Items.Add(subMI);

            cm.Items.Add(micLoactionMI);

            // Opens a dialog instead of a submenu, so it has no Checked handler.
            MenuItem transitLossMI = new MenuItem();
            transitLossMI.Header = Common.GetWord("wID_1070");
            transitLossMI.Click += TransitLoss_Click;
            cm.Items.Add(transitLossMI);

            MenuItem deleteMI = new MenuItem();
            deleteMI.Header = Common.GetWord("wID_1071");
            deleteMI.Click += Delete_Click;
            cm.Items.Add(deleteMI);

            return cm;
        }

        /// <summary>
        /// 创建菜单
        /// </summary>
        public void CreateMainMenu(MenuItem menu)
        {
            // Appends after the menu's existing items. With one item before this separator, the
            // system, antenna and mic submenus land at indexes 2, 3 and 4, where MenuCommon and
            // Delete_Click expect them.
            menu.Items.Add(new Separator());
            MenuItem systemMI = new MenuItem();
            systemMI.Header = Common.GetWord("wID_1056");

            MenuItem subMI = new MenuItem();
            subMI.Header = Common.GetWord("wID_1193");
            MenuCommon(subMI, 12);
            subMI.Checked += SetSystem_Checked;
            subMI.Click += SubItem_Click;
            systemMI.Items.Add(subMI);

            if (Common.ToolLanguage == Common.Language.JP)
            {
                subMI = new MenuItem();
                subMI.Header = Common.GetWord("wID_1057");
                MenuCommon(subMI, 3);
                subMI.Checked += SetSystem_Checked;
                subMI.Click += SubItem_Click;
                systemMI.Items.Add(subMI);

                subMI = new MenuItem();
                subMI.Header = Common.GetWord("wID_1402");
                MenuCommon(subMI, 13);
                subMI.Checked += SetSystem_Checked;
                subMI.Click += SubItem_Click;
                systemMI.Items.Add(subMI);

                subMI = new MenuItem();
                subMI.Header = Common.GetWord("wID_1058");
                MenuCommon(subMI, 4);
                subMI.Checked += SetSystem_Checked;
                subMI.Click += SubItem_Click;
                systemMI.Items.Add(subMI);
            }

            // From here on the layout copies CreateMenu, so position-based lookups give the same
            // meaning in either menu.
            menu.Items.Add(systemMI);

            MenuItem antennaMI = new MenuItem();
            antennaMI.Header = Common.GetWord("wID_1061");

            subMI = new MenuItem();
            subMI.Header = Common.GetWord("wID_1062");
            MenuCommon(subMI, 5);
            subMI.Checked += SetAntenna_Checked;
            subMI.Click += SubItem_Click;
            antennaMI.Items.Add(subMI);

            subMI = new MenuItem();
            subMI.Header = Common.GetWord("wID_1063");
            MenuCommon(subMI, 6);
            subMI.Checked += SetAntenna_Checked;
            subMI.Click += SubItem_Click;
            antennaMI.Items.Add(subMI);

            menu.Items.Add(antennaMI);

            MenuItem micLoactionMI = new MenuItem();
            micLoactionMI.Header = Common.GetWord("wID_1064");

            subMI = new MenuItem();
            subMI.Header = Common.GetWord("wID_1065");
            MenuCommon(subMI, 7);
            subMI.Checked += SetMicLocation_Checked;
            subMI.Click += SubItem_Click;
            micLoactionMI.Items.Add(subMI);

            subMI = new MenuItem();
            subMI.Header = Common.GetWord("wID_1066");
            MenuCommon(subMI, 8);
            subMI.Checked += SetMicLocation_Checked;
            subMI.Click += SubItem_Click;
            micLoactionMI.Items.Add(subMI);

            subMI = new MenuItem();
            subMI.Header = Common.GetWord("wID_1067");
            MenuCommon(subMI, 9);
            subMI.Checked += SetMicLocation_Checked;
            subMI.Click += SubItem_Click;
            micLoactionMI.Items.Add(subMI);

            subMI = new MenuItem();
            subMI.Header = Common.GetWord("wID_1068");
            MenuCommon(subMI, 10);
            subMI.Checked += SetMicLocation_Checked;
            subMI.Click += SubItem_Click;
            micLoactionMI.Items.Add(subMI);

            subMI = new MenuItem();
            subMI.Header = Common.GetWord("wID_1069");
            MenuCommon(subMI, 11);
            subMI.Checked += SetMicLocation_Checked;
            subMI.Click += SubItem_Click;
            micLoactionMI.Items.Add(subMI);

            menu.Items.Add(micLoactionMI);

            MenuItem transitLossMI = new MenuItem();
            transitLossMI.Header = Common.GetWord("wID_1070");
            transitLossMI.Click += TransitLoss_Click;
            menu.Items.Add(transitLossMI);

            MenuItem deleteMI = new MenuItem();
            deleteMI.Header = Common.GetWord("wID_1071");
            deleteMI.Click += Delete_Click;
            menu.Items.Add(deleteMI);
        }
        #endregion

        #region  Private methods 私有方法(事件、static method)

        /// <summary>
        /// 设置右键菜单(事件)
        /// </summary>
        private void MenuCommon(object sender, int type)
        {
            // Does nothing without a current area control whose Tag is an AreaModel, so calls made
            // while no area is selected are ignored.
            if (SenderControl != null && SenderControl.Tag != null)
            {
                AreaModel area = SenderControl.Tag as AreaModel;
                if (area != null)
                {
                    var menu = sender as MenuItem;
                    // Cases 0, 1 and 2 apply the clicked system, antenna or mic choice and then
                    // refresh the other menu. Cases 3 to 13 each set one item's IsChecked from the
                    // model, and case 6 also sets visibility.
                    switch (type)
                    {
                        case 0:
                            var canvas = (SenderControl.Content as Canvas);
                            // Counts down and stops above index 0, so the label TextBlock stays
                            // and every other child placed in the area is removed when the system
                            // type changes.
                            for (int i = canvas.Children.Count - 1; i > 0; i--)
                            {
                                canvas.Children.RemoveAt(i);
                            }

                            // Records whether the area was SR100 before the change, so the antenna
                            // choice can be reset to its first item afterwards.
                            var isTransitLoss = (area.AreaType == Common.AreaType.SR100);
                            // Position in the system submenu picks the type. For example, in the
                            // Japanese menu the third item (index 2) gives SR152 with a plum
                            // background, and any index above 2 gives SR100.
                            int index = ((menu.Parent as MenuItem).Items.IndexOf(menu));
                            if (index == 0)
                            {
                                area.AreaType = Common.AreaType.SR200A;
                                SenderControl.Background = Brushes.Aquamarine;
                            }
                            else if (index == 1) {
                                area.AreaType = Common.AreaType.SR200;
                                SenderControl.Background = new SolidColorBrush(Color.FromRgb(120, 120, 222));
                            }
                            else if (index==2)
                            {
                                area.AreaType = Common.AreaType.SR152;
                                SenderControl.Background = Brushes.Plum;
                            }
                            else
                            {
                                area.AreaType = Common.AreaType.SR100;
                                SenderControl.Background = new SolidColorBrush(Color.FromRgb(255, 204, 153));
                            }

                            // The clicked item sits either in the area's ContextMenu or under
                            // MainMenu. Its antenna submenu is at index 1 in the first case and at
                            // index 3 in the second.
                            var contextMenu = (menu.Parent as MenuItem).Parent as ContextMenu;
                            var parentMenu = (menu.Parent as MenuItem).Parent as MenuItem;
                            MenuItem nextMenuItem = null;
                            if (contextMenu != null)
                            {
                                nextMenuItem = contextMenu.Items[1] as MenuItem;
                            }
                            else
                            {
                                nextMenuItem = parentMenu.Items[3] as MenuItem;
                            }
                            // SR100 areas cannot use the border antenna mode, so that item is
                            // hidden for them and shown for every other type.
                            if (area.AreaType != Common.AreaType.SR100)
                            {
                                ((nextMenuItem.Items[1] as MenuItem)).Visibility = Visibility.Visible;
                            }
                            else
                            {
                                ((nextMenuItem.Items[1] as MenuItem)).Visibility = Visibility.Collapsed;
                            }
                            // Recursing with code 1 on the first antenna item sets IsBorder to
                            // false and updates the label to match.
                            if (isTransitLoss)
                            {
                                SetMenuChecked(nextMenuItem.Items[0] as MenuItem);
                                MenuCommon((nextMenuItem.Items[0] as MenuItem), 1);
                            }
                            // Refreshes the menu the click did not come from. Setting IsChecked to
                            // true on an unchecked item there raises its Checked handler, which
                            // runs case 0 again for that menu. This stops because the first menu
                            // already shows the new state.
                            if (MainMenu.Items.Count >= 3)
                            {
                                if (contextMenu != null)
                                {
                                    nextMenuItem = (MainMenu.Items[3] as MenuItem);
                                    MenuCommon(((MainMenu.Items[2] as MenuItem).Items[0] as MenuItem), 12);
                                    // Items 1 to 3 exist only when CreateMenu or CreateMainMenu
                                    // added the Japanese choices.
                                    if (Common.ToolLanguage != Common.Language.EN)
                                    {
                                        MenuCommon(((MainMenu.Items[2] as MenuItem).Items[1] as MenuItem), 3);
                                        MenuCommon(((MainMenu.Items[2] as MenuItem).Items[2] as MenuItem), 13);
                                        MenuCommon(((MainMenu.Items[2] as MenuItem).Items[3] as MenuItem), 4);
                                    }
                                }
                                else
                                {
                                    nextMenuItem = (SenderControl.ContextMenu.Items[1] as MenuItem);
                                    MenuCommon(((SenderControl.ContextMenu.Items[0] as MenuItem).Items[0] as MenuItem), 12);
                                    if (Common.ToolLanguage != Common.Language.EN)
                                    {
                                        MenuCommon(((SenderControl.ContextMenu.Items[0] as MenuItem).Items[1] as MenuItem), 3);
                                        MenuCommon(((SenderControl.ContextMenu.Items[0] as MenuItem).Items[2] as MenuItem), 13);
                                        MenuCommon(((SenderControl.ContextMenu.Items[0] as MenuItem).Items[3] as MenuItem), 4);
                                    }
                                }
                                // Repeats the visibility and reset rules on the other menu's
                                // antenna submenu, reached above as index 3 of MainMenu or index 1
                                // of the ContextMenu.
                                if (area.AreaType != Common.AreaType.SR100)
                                {
                                    ((nextMenuItem.Items[1] as MenuItem)).Visibility = Visibility.Visible;
                                }
                                else
                                {
                                    ((nextMenuItem.Items[1] as MenuItem)).Visibility = Visibility.Collapsed;
                                }
                                if (isTransitLoss)
                                {
                                    SetMenuChecked(nextMenuItem.Items[0] as MenuItem);
                                    MenuCommon((nextMenuItem.Items[0] as MenuItem), 1);
                                }
                            }
                            break;
                        case 1:
                            // Position 1 in the antenna submenu means border mode and position 0
                            // means no border.
                            area.IsBorder = ((menu.Parent as MenuItem).Items.IndexOf(menu) == 1 ? true : false);
                            menu.IsChecked = true;
                            if (MainMenu.Items.Count >= 3)
                            {
                                // The other menu is MainMenu when the click came from the
                                // ContextMenu, and the ContextMenu otherwise. Codes 5 and 6
                                // refresh its two antenna items.
                                if ((menu.Parent as MenuItem).Parent is ContextMenu)
                                {
                                    MenuCommon(((MainMenu.Items[3] as MenuItem).Items[0] as MenuItem), 5);
                                    MenuCommon(((MainMenu.Items[3] as MenuItem).Items[1] as MenuItem), 6);
                                }
                                else
                                {
                                    MenuCommon(((SenderControl.ContextMenu.Items[1] as MenuItem).Items[0] as MenuItem), 5);
                                    MenuCommon(((SenderControl.ContextMenu.Items[1] as MenuItem).Items[1] as MenuItem), 6);
                                }
                                // Swaps one localized word in the area's label for the other, so
                                // the label shows the current border mode. Labels without the word
                                // stay as they are.
                                var areaCanvas = SenderControl.Content as Canvas;
                                if (areaCanvas != null && areaCanvas.Children.Count > 0)
                                {
                                    var tb = areaCanvas.Children[0] as TextBlock;
                                    if (tb != null)
                                    {
                                        if (area.IsBorder)
                                        {
                                            tb.Text = tb.Text.Replace(Common.GetWord("wID_1059"), Common.GetWord("wID_1060"));
                                        }
                                        else
                                        {
                                            tb.Text = tb.Text.Replace(Common.GetWord("wID_1060"), Common.GetWord("wID_1059"));
                                        }
                                    }
                                }
                            }
                            break;
                        case 2:
                            // The item's position is cast straight to the enum. For example, the
                            // third item (index 2) gives the value checked by code 9, Bottom.
                            area.MicLocation = (Common.MicLocation)(((menu.Parent as MenuItem).Items.IndexOf(menu)));
                            // Refreshes all five mic items in the other menu, at index 4 of
                            // MainMenu or index 2 of the ContextMenu.
                            if (MainMenu.Items.Count >= 3)
                            {
                                if ((menu.Parent as MenuItem).Parent is ContextMenu)
                                {
                                    MenuCommon(((MainMenu.Items[4] as MenuItem).Items[0] as MenuItem), 7);
                                    MenuCommon(((MainMenu.Items[4] as MenuItem).Items[1] as MenuItem), 8);
                                    MenuCommon(((MainMenu.Items[4] as MenuItem).Items[2] as MenuItem), 9);
                                    MenuCommon(((MainMenu.Items[4] as MenuItem).Items[3] as MenuItem), 10);
                                    MenuCommon(((MainMenu.Items[4] as MenuItem).Items[4] as MenuItem), 11);
                                }
                                else
                                {
                                    MenuCommon(((SenderControl.ContextMenu.Items[2] as MenuItem).Items[0] as MenuItem), 7);
                                    MenuCommon(((SenderControl.ContextMenu.Items[2] as MenuItem).Items[1] as MenuItem), 8);
                                    MenuCommon(((SenderControl.ContextMenu.Items[2] as MenuItem).Items[2] as MenuItem), 9);
                                    MenuCommon(((SenderControl.ContextMenu.Items[2] as MenuItem).Items[3] as MenuItem), 10);
                                    MenuCommon(((SenderControl.ContextMenu.Items[2] as MenuItem).Items[4] as MenuItem), 11);
                                }
                            }
                            break;
                        case 3:
                            menu.IsChecked = (area.AreaType == Common.AreaType.SR200);
                            break;
                        case 4:
                            menu.IsChecked = (area.AreaType == Common.AreaType.SR100);
                            break;
                        case 5:
                            menu.IsChecked = !area.IsBorder;
                            break;
                        case 6:
                            menu.IsChecked = area.IsBorder;
                            // Keeps the border item hidden whenever the area is SR100, matching
                            // the rule applied in case 0.
                            if (area.AreaType != Common.AreaType.SR100)
                            {
                                menu.Visibility = Visibility.Visible;
                            }
                            else
                            {
                                menu.Visibility = Visibility.Collapsed;
                            }
                            break;
                        case 7:
                            menu.IsChecked = (area.MicLocation == Common.MicLocation.All);
                            break;
                        case 8:
                            menu.IsChecked = (area.MicLocation == Common.MicLocation.Top);
                            break;
                        case 9:
                            menu.IsChecked = (area.MicLocation == Common.MicLocation.Bottom);
                            break;
                        case 10:
                            menu.IsChecked = (area.MicLocation == Common.MicLocation.Right);
                            break;
                        case 11:
                            menu.IsChecked = (area.MicLocation == Common.MicLocation.Left);
                            break;
                        case 12:
                            menu.IsChecked = (area.AreaType == Common.AreaType.SR200A);
                            break;
                        case 13:
                            menu.IsChecked = (area.AreaType == Common.AreaType.SR152);
                            break;
                    }
                }
            }
        }
        #endregion

        #region Event handler 事件句柄
        /// <summary>
        /// Any exception while applying a choice is shown to the user in full instead of being
        /// thrown further.
        /// </summary>
        private void SetSystem_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // The menu is updated first, then the window state, so tab and button changes see
                // the new area settings.
                MenuCommon(sender, 0);
                EndAreaModification();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private void SetAntenna_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuCommon(sender, 1);
                EndAreaModification();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private void SetMicLocation_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuCommon(sender, 2);
                EndAreaModification();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private void TransitLoss_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The dialog gets the same area control so it can edit that area's transit loss,
                // and it stays modal above the main window.
                TransitLossDlg dlg = new TransitLossDlg
                {
                    SenderControl = SenderControl,
                    Owner = Common.MainWindow
                };
                var result = dlg.ShowDialog();
                // Closing the dialog without confirming leaves the project's changed flag and tab
                // state untouched.
                if (result.HasValue && result.Value)
                {
                    EndAreaModification();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        public void Delete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The reduced list is given back to the main window so both refer to the same set
                // of areas.
                AreaList.Remove(SenderControl);
                (Window.GetWindow(MainMenu) as MainWnd).AreaList = AreaList;

                // Records the deleted control with its ID, number and position so an undo can put
                // it back where it was.
                RevokeModel rm = new RevokeModel();
                rm.IsArea = true;
                rm.IsMove = false;
                rm.AreaID = (SenderControl.Tag as AreaModel).ID;
                rm.AreaNumber = (SenderControl.Tag as AreaModel).Number;
                rm.RemovedControl = SenderControl;
                rm.Left = Canvas.GetLeft(SenderControl);
                // When no Canvas.Top was ever set, GetTop gives NaN, so the control's rendered
                // vertical offset is stored instead.
                rm.Top = double.IsNaN(Canvas.GetTop(SenderControl)) ? VisualTreeHelper.GetOffset(SenderControl).Y : Canvas.GetTop(SenderControl);
                Common.REVOKE_CONTROLS_STACK.Push(rm);

                // With no areas left, the complete button is disabled.
                if (AreaList.Count == 0)
                {
                    BtnComplete.IsEnabled = false;
                }
                BaseDelete_Click(sender, e);
                // Renumbers from 1 in list order. For example, deleting area 2 of 3 changes the
                // third area's number from 3 to 2, and its label becomes the localized prefix plus
                // "2".
                for (int i = 0; i < AreaList.Count; i++)
                {
                    var area = AreaList[i].Tag as AreaModel;
                    // Areas that already have the right number are left alone, so their labels
                    // keep any border wording.
                    if (area.Number != i + 1)
                    {
                        area.Number = i + 1;
                        var canvas = AreaList[i].Content as Canvas;
                        if (canvas != null && canvas.Children.Count > 0)
                        {
                            var tb = canvas.Children[0] as TextBlock;
                            if (tb != null)
                            {
                                if (!area.IsBorder)
                                {
                                    tb.Text = Common.GetWord("wID_1054") + area.Number;
                                }
                                else
                                {
                                    tb.Text = Common.GetWord("wID_1054") + area.Number;
                                }
                            }
                        }
                    }
                }

                // Removes everything after MainMenu's first item, which drops the separator and
                // the area submenus that CreateMainMenu added.
                if (MainMenu.Items.Count > 1)
                {
                    for (int j = MainMenu.Items.Count - 1; j > 0; j--)
                    {
                        MainMenu.Items.RemoveAt(j);
                    }
                }
                EndAreaModification();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        #endregion

        /// <summary>
        /// Runs after every successful change: it resets the main window to tab 0, locks the later
        /// tabs and flags unsaved changes.
        /// </summary>
        private void EndAreaModification()
        {
            var mainWnd = (Window.GetWindow(MainMenu) as MainWnd);
            mainWnd.SetTabItemHeaderAndNavigation(0);
            mainWnd.tiAnalysis.IsEnabled = false;
            mainWnd.tiAntenna.IsEnabled = false;
            mainWnd.tiReport.IsEnabled = false;

            Common.PROJECT_IS_CHANGED = true;

            // Counts ContentControl children across every area canvas. Changing an area's system
            // type clears those children, so the count can fall to zero after case 0.
            int num = 0;
            foreach (ContentControl area in AreaList)
            {
                foreach (var obj in (area.Content as Canvas).Children)
                {
                    if (obj is ContentControl)
                    {
                        num++;
                    }
                }
            }
            // These buttons are only ever disabled here, never re-enabled.
            if (num == 0)
            {
                BtnAnttenaOK.IsEnabled = false;
                btnShowHideCoverArea.IsEnabled = false;
                btnShowHideCoverArea1.IsEnabled = false;
            }
        }
    }
}
