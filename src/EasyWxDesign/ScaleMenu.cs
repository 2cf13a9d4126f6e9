/*
 * Builds a two-item context menu that sets the rotation of one target ContentControl to 0 or 90
 * degrees. The target must be assigned through ScaleControl or SetTargetControl, which share one
 * field, before either item is clicked. Any exception is shown in a message box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace EasyWxDesign;

public sealed class ScaleMenu
{
	public ScaleMenu()
	{
	}

	public ContentControl ScaleControl { get { return this.targetControl; } set { this.targetControl = value; } }

	public ContentControl GetTargetControl()
	{
		return this.targetControl;
	}

	public void SetTargetControl(ContentControl value)
	{
		this.targetControl = value;
	}

	public ContextMenu CreateScaleMenu()
	{
		ContextMenu contextMenu = new ContextMenu();
		MenuItem menuItem = new MenuItem();
		menuItem.Header = Common.GetWord(StringResolver.Resolve(1491291917));
		menuItem.Click += this.OnRotate0Click;
		contextMenu.Items.Add(menuItem);
		menuItem = new MenuItem();
		menuItem.Header = Common.GetWord(StringResolver.Resolve(1491291906));
		menuItem.Click += this.OnRotate90Click;
		contextMenu.Items.Add(menuItem);
		return contextMenu;
	}

	private void OnRotate0Click(object sender, RoutedEventArgs e)
	{
		try
		{
			this.Rotate(0.0);
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.ToString());
		}
	}

	private void OnRotate90Click(object sender, RoutedEventArgs e)
	{
		try
		{
			this.Rotate(90.0);
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.ToString());
		}
	}

	/// <summary>
	/// The angle is absolute, so clicking 90 twice leaves 90 degrees, not 180. A RenderTransform
	/// that is not a RotateTransform is replaced, not combined.
	/// </summary>
	private void Rotate(double angle)
	{
		RotateTransform rotateTransform = this.GetTargetControl().RenderTransform as RotateTransform;
		if (rotateTransform == null)
		{
			rotateTransform = new RotateTransform();
			this.GetTargetControl().RenderTransform = rotateTransform;
		}
		rotateTransform.Angle = angle;
		this.GetTargetControl().InvalidateMeasure();
	}

	private ContentControl targetControl;
}
