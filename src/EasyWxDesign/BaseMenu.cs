/*
 * Base for context menus on a design canvas. It holds the canvas and the ContentControl a menu
 * acts on, makes a clicked submenu item the only checked one among its siblings, and removes that
 * control from the canvas on delete. The canvas and control must be set before BaseDelete_Click
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace EasyWxDesign;

public class BaseMenu
{
    private Canvas canvas;
    private ContentControl contentControl;
    /// <summary>
    /// These properties and the Get/Set methods below read and write the same two fields.
    /// </summary>
    public Canvas CanvasDrawing { get { return this.canvas; } set { this.canvas = value; } }
    public ContentControl SenderControl { get { return this.contentControl; } set { this.contentControl = value; } }
    public BaseMenu()
    {
    }

    public Canvas GetCanvas() {
        return this.canvas;
    }

    public void SetCanvas(Canvas canvas)
    {
        this.canvas = canvas;
    }

    public ContentControl GetContentControl() {
        return this.contentControl;
    }

    public void SetContentControl(ContentControl contentControl)
    {
        this.contentControl = contentControl;
    }

    // Header选择带checked
    protected void SubItem_Click(object sender, RoutedEventArgs e)
    {
        if (sender is MenuItem item)
        {
            SetMenuChecked(item);
        }
    }

    /// <summary>
    /// 一组互斥菜单项，找到父级菜单的子菜单组
    /// </summary>
    /// <param name="item"></param>
    protected void SetMenuChecked(MenuItem item)
    {
        // Items without a MenuItem parent, such as top-level items, are left unchanged.
        if (item.Parent is MenuItem parentItem)
        {
            foreach (MenuItem child in parentItem.Items)
            {
                // After the loop, the clicked item is the only checked item in its group.
                child.IsChecked = child.Equals(item);
            }
        }
    }

    protected void BaseDelete_Click(object sender, RoutedEventArgs e)
    {
        // Removes the control that was stored through SetContentControl or SenderControl.
        this.GetCanvas().Children.Remove(this.GetContentControl());
    }
};
