using System;
using NodeSystem.Model;

namespace VisualShaderEditor.ShaderSpecialization
{
    /// <summary>
    /// A pin of a shader command with the picture and the description the node control shows.
    /// </summary>
    public abstract class ShaderCommandPin : NodePin
    {
        protected ShaderCommandPin(string Name, bool IsInput) : base(Name, IsInput)
        {
            _PictureFile = "";
            _Description = "";
        }
        /// <summary>
        /// Gets or sets the picture file (inside pin_pictures) drawn on the pin
        /// </summary>
        public string PictureFile
        {
            get { return _PictureFile; }
            set { _PictureFile = value; }
        }
        /// <summary>
        /// Gets or sets the description shown as the pin's tooltip
        /// </summary>
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }
        #region Members
        private string _PictureFile;
        private string _Description;
        #endregion
    }
}
