// Stand-in for the editor framework: a shape placed in 3D (position, orientation, scaling) with an engine instance.
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using CSharpFramework.Math;

namespace CSharpFramework.Shapes
{
  /// <summary>How a shape follows its parent.</summary>
  public enum ParentingModes
  {
    /// <summary>The shape keeps its own transformation.</summary>
    NoParenting,
    /// <summary>The shape's position follows the parent.</summary>
    PointParenting
  }

  [Serializable]
  public partial class Shape3D : ShapeBase
  {
    Vector3F _position;
    Vector3F _orientation;
    Vector3F _scaling = new Vector3F(1, 1, 1);

    /// <summary>The shape's engine instance; null until CreateEngineInstance.</summary>
    [NonSerialized]
    public IEngineShapeInstance _engineInstance;

    public Shape3D(string nodeName) : base(nodeName)
    {
    }

    #region Transformation

    [Category("Shape")]
    public Vector3F Position
    {
      get { return _position; }
      set
      {
        _childMove = _childMove + (value - _position);
        _position = value;
        if (_engineInstance != null)
          _engineInstance.SetPosition(value.X, value.Y, value.Z);
        OnTransformationChanged();
      }
    }

    /// <summary>Yaw, pitch and roll in degrees.</summary>
    [Category("Shape")]
    public Vector3F Orientation
    {
      get { return _orientation; }
      set
      {
        if (IsHintSet(HintFlags_e.FORBIDDEN_ROTATE))
          return;
        _orientation = value;
        if (_engineInstance != null)
          _engineInstance.SetOrientation(value.X, value.Y, value.Z);
        OnTransformationChanged();
      }
    }

    [Category("Shape")]
    public Vector3F Scaling
    {
      get { return _scaling; }
      set
      {
        _scaling = value;
        if (_engineInstance != null)
          _engineInstance.SetScaling(value.X, value.Y, value.Z);
        OnTransformationChanged();
      }
    }

    /// <summary>Where the shape is drawn (its world position).</summary>
    [Browsable(false)]
    public Vector3F RenderPosition
    {
      get { return _position; }
    }

    /// <summary>The position in the space of the parent 3D shape (rotated into it); the world position without one.</summary>
    [Browsable(false)]
    public Vector3F LocalSpacePosition
    {
      get
      {
        Shape3D parent = Parent as Shape3D;
        if (parent == null)
          return _position;
        Vector3F d = _position - parent._position;
        // The parent's rotation is yaw about Z, then pitch about Y, then roll about X; its
        // transpose takes the offset into the parent's space.
        double yaw = parent._orientation.X * System.Math.PI / 180.0;
        double pitch = parent._orientation.Y * System.Math.PI / 180.0;
        double roll = parent._orientation.Z * System.Math.PI / 180.0;
        double cy = System.Math.Cos(yaw), sy = System.Math.Sin(yaw);
        double cp = System.Math.Cos(pitch), sp = System.Math.Sin(pitch);
        double cr = System.Math.Cos(roll), sr = System.Math.Sin(roll);
        // columns of R = Rz(yaw) * Ry(pitch) * Rx(roll)
        double[] xAxis = { cy * cp, sy * cp, -sp };
        double[] yAxis = { cy * sp * sr - sy * cr, sy * sp * sr + cy * cr, cp * sr };
        double[] zAxis = { cy * sp * cr + sy * sr, sy * sp * cr - cy * sr, cp * cr };
        return new Vector3F(
          (float)(xAxis[0] * d.X + xAxis[1] * d.Y + xAxis[2] * d.Z),
          (float)(yAxis[0] * d.X + yAxis[1] * d.Y + yAxis[2] * d.Z),
          (float)(zAxis[0] * d.X + zAxis[1] * d.Y + zAxis[2] * d.Z));
      }
    }

    protected virtual ParentingModes ParentingMode
    {
      get { return ParentingModes.NoParenting; }
    }

    #endregion

    #region Engine instance

    public bool HasEngineInstance()
    {
      return _engineInstance != null;
    }

    /// <summary>Pushes position, orientation and scaling to the engine instance.</summary>
    public virtual void SetEngineInstanceBaseProperties()
    {
      if (_engineInstance == null)
        return;
      _engineInstance.SetPosition(_position.X, _position.Y, _position.Z);
      _engineInstance.SetOrientation(_orientation.X, _orientation.Y, _orientation.Z);
      _engineInstance.SetScaling(_scaling.X, _scaling.Y, _scaling.Z);
      _engineInstance.SetVisible(true);
    }

    /// <summary>Disposes the engine instance (its native objects) and drops it.</summary>
    public override void RemoveEngineInstance(bool bRemoveChildren)
    {
      if (_engineInstance != null)
        _engineInstance.Dispose();
      _engineInstance = null;
      base.RemoveEngineInstance(bRemoveChildren);
    }

    #endregion

    #region Serialization and cloning

    protected Shape3D(SerializationInfo info, StreamingContext context) : base(info, context)
    {
      _position = (Vector3F)info.GetValue("_position", typeof(Vector3F));
      _orientation = (Vector3F)info.GetValue("_orientation", typeof(Vector3F));
      _scaling = (Vector3F)info.GetValue("_scaling", typeof(Vector3F));
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      info.AddValue("_position", _position);
      info.AddValue("_orientation", _orientation);
      info.AddValue("_scaling", _scaling);
    }

    public override ShapeBase Clone()
    {
      Shape3D clone = (Shape3D)base.Clone();
      clone._engineInstance = null;
      return clone;
    }

    #endregion
  }

  /// <summary>The name of a shape type as the editor shows it.</summary>
  [AttributeUsage(AttributeTargets.Class)]
  public class ShapeTypeNiceNameAttribute : Attribute
  {
    public ShapeTypeNiceNameAttribute(string niceName)
    {
      NiceName = niceName;
    }

    public string NiceName { get; private set; }
  }
}
