/*
 * Describes a chain transition that holds a list of animation sequences and is marked as type
 * CHAIN when constructed. Its blend position and duration wrap inherited fields but are hidden
 * from the property grid and from XML serialization. The sequence list is shown read-only in the
 * grid with a custom editor.
 */
using vAnimToolBase.Helper;
using vAnimToolBase.Data;

using System.Xml.XPath;
using System.Xml.Serialization;
using System.Drawing.Design;

using System.ComponentModel;
using System.ComponentModel.Design;

namespace vAnimToolBase.Data
{
    public class TransitionChain : ITransitionBase
    {

        #region Fields
        protected AnimationSequenceCollection _sequences = new AnimationSequenceCollection();
        #endregion Fields


        public TransitionChain()
        {
            _type = Data.TransitionType.CHAIN;
            // Every new chain starts with ID 1; Clone then overwrites this with the source's ID.
            _id = 1;
        }

        public override string ToString()
        {
            return "Chain";
        }

        public override object Clone()
        {
            // Copies the ID, type and both blend values only. The sequence list is not copied, so
            // the clone starts with its own empty collection.
            TransitionChain New = new TransitionChain();
            New._id = _id;
            New._type = _type;
            New._blendDuration = _blendDuration;
            New._blendPosition = _blendPosition;

            return New;
        }
   
        [Browsable(false)]
        [XmlIgnore]
        public float BlendPosition
        {
            get
            {
                return _blendPosition;
            }
            set
            {
                _blendPosition = value;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public float BlendDuration
        {
            get
            {
                return _blendDuration;
            }
            set
            {
                _blendDuration = value;
            }
        }

        /// <summary>
        /// There is no setter, so the chain is changed by editing the returned collection in place
        /// rather than by replacing it.
        /// </summary>
        [CategoryAttribute("Transition Properties"),
        DescriptionAttribute("The list of animation sequences that are blended in chain."),
        PropertyOrder(3),
        ReadOnly(true),
        TypeConverter(typeof(AnimationEventCollectionConverter)),
        Editor(typeof(CustomUIEditor), typeof(UITypeEditor)),
        DisplayName("Sequence Chain")]
        public AnimationSequenceCollection Sequences
        {
            get
            {
                return _sequences;
            }
        }

    }
}
