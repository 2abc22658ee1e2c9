using System.Windows.Forms;

using CSharpFramework.Docking;
using ManagedBase.LogManaged;

namespace ShaderEditorBase.Controls
{
	/// <summary>
	/// Dockable panel that shows the messages of the shader compiler.
	/// </summary>
	public class ShaderLogPanel : DockableForm
	{
		private ShaderLogTextBox _Log;

		public ShaderLogPanel(DockingContainer container)
			: base(container)
		{
			this.Text = "Shader Log";
			this.TabText = "Shader Log";

			_Log = new ShaderLogTextBox();
			_Log.Dock = DockStyle.Fill;
			this.Controls.Add(_Log);
		}

		/// <summary>
		/// The log that the compiler writes to.
		/// </summary>
		public ShaderLogTextBox Log
		{
			get { return _Log; }
		}
	}

	/// <summary>
	/// Read-only text box that shows each log message on a line of its own, indented by its level
	/// and led by its type.
	/// </summary>
	public class ShaderLogTextBox : TextBox, LogInterface
	{
		public ShaderLogTextBox()
		{
			this.Multiline = true;
			this.ReadOnly = true;
			this.ScrollBars = ScrollBars.Both;
			this.WordWrap = false;
		}

		public void HandleLogMessage(LogMsgType MsgType, string sText, int iIndentation, string sTag)
		{
			// Block begin and end carry no text of their own.
			if (MsgType < 0)
				return;

			this.AppendText(new string(' ', 2 * iIndentation) + MsgType + ": " + sText + "\r\n");
		}
	}
}
