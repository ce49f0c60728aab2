using System;
using System.Windows.Forms;

namespace IPHelper
{
	/// <summary>
	/// 按钮
	/// </summary>
	public class MyButton : Button
	{
	}
}
