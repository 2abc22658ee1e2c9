using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using NodeSystem.Model;
using ShaderEditorBase.Shader;
using VisualShaderEditor.Helper;
using VisualShaderEditor.ShaderEditorSpecific;

namespace VisualShaderEditor.ShaderSpecialization
{
    /// <summary>
    /// Builds the shader source of a graph of shader commands. The commands are put in connection order
    /// (every command after the commands that feed its inputs) and their code fragments are joined into the
    /// base sources. In a fragment, a global definition, a connection fragment or an exposed parameter these
    /// placeholders are replaced:
    ///   %ID%          a name unique to the command instance, e.g. "n3"
    ///   %In.Name%     the expression connected to the input Name (its default value if nothing is connected),
    ///                 converted to the input's type with the factory's patch code
    ///   %Prop.Name%   the value of the property Name
    ///   %Type.Name%   the type of the pin Name
    /// The base sources get %Defines%, %GlobalDefinitions% and %PixelShaderCode% (pixel shader),
    /// %PreviewCode% and %PreviewResult% (preview effect) and the inclusion tags (vertex shader).
    /// </summary>
    public class ShaderGenerator
    {
        /// <summary>
        /// The code fragment that goes into the pixel shader's main function
        /// </summary>
        public const string PIXEL_SHADER_FRAGMENT = "PixelShader";
        /// <summary>
        /// The type every preview result is converted to
        /// </summary>
        public const string PREVIEW_TYPE = "float4";

        private Graph _Graph;
        private ShaderCommandFactory _Factory;
        private Dictionary<Node, string> _IDs;

        /// <summary>
        /// Raised after the source of the shader resource was generated
        /// </summary>
        public event ShaderChangedEvent ShaderChanged;

        public ShaderGenerator(Graph Graph, ShaderCommandFactory Factory)
        {
            _Graph = Graph;
            _Factory = Factory;
            _IDs = new Dictionary<Node, string>();
        }

        /// <summary>
        /// Generates the vertex and pixel shader of the resource, its samplers, the effect's parameters and
        /// the preview source of the touched commands (of all commands if ForceRegenerationForAllNodes).
        /// Nothing is done while no shader resource is edited.
        /// </summary>
        public void GenerateShaderCode(string PreviewBaseSource, ShaderResource Resource, ShaderEffect Effect, ShaderEffectLib Library,
            VertexShaderSource VertexShader, string PixelShaderBaseSource, ManagedBase.LogManaged.LogInterface Log, bool ForceRegenerationForAllNodes)
        {
            if (Resource == null)
                return;

            List<ShaderCommand> order = GetCommandsInConnectionOrder();
            _IDs.Clear();
            for (int i = 0; i < order.Count; i++)
                _IDs[order[i]] = "n" + i;

            // Defines, global definitions and effect parameters of all commands
            List<string> defines = new List<string>();
            List<string> globals = new List<string>();
            if (Effect != null)
                Effect.Parameter.Clear();
            foreach (ShaderCommand command in order)
            {
                foreach (string define in command.OnUseDefines)
                    AddUnique(defines, define);
                foreach (ShaderCommandProperty prop in command.Properties)
                    if (prop.Value == "true")
                        foreach (string define in prop.OnEnabledDefines)
                            AddUnique(defines, define);
                foreach (ShaderCommandExposedParameter param in command.ExposedParameters)
                {
                    string name = Substitute(param.Name, command);
                    if (param.GenerateDefinitionAutomatically)
                        AddUnique(globals, param.ValueType + " " + name + ";");
                    if (Effect != null)
                        Effect.Parameter.Add(new ShaderEffectParam(name, GetValueType(param.ValueType), Substitute(param.DefaultValue, command)));
                }
                if (command.GlobalDefinition.Length > 0)
                    AddUnique(globals, Substitute(command.GlobalDefinition, command));
            }
            // The shader properties: skinning builds the skinned vertex shader, the pass type goes to the technique
            VSEShaderProperties properties = EditorPlugin.Instance != null && EditorPlugin.Instance.ShaderEditorController != null ? EditorPlugin.Instance.ShaderEditorController.VSEShaderProperties : null;
            if (properties != null && properties.CreateSkinningShader)
                AddUnique(defines, "SKINNING");
            if (properties != null && Effect != null && Effect.Techniques.Count > 0)
                ((ShaderTechnique)Effect.Techniques[0]).PassType = properties.PassType;
            StringBuilder defineText = new StringBuilder();
            foreach (string define in defines)
                defineText.Append("#define ").Append(define).Append(" 1").AppendLine();
            string globalText = string.Join(Environment.NewLine, globals.ToArray());

            // Pixel shader
            string psCode = GetPixelShaderCode(order);
            Resource.PixelShaderSource = PixelShaderBaseSource.Replace("%Defines%", defineText.ToString())
                .Replace("%GlobalDefinitions%", globalText).Replace("%PixelShaderCode%", psCode);
            Resource.PixelShaderEntry = "ps_main";

            // Vertex shader: fragments with inclusion tags go to the tags' places
            string vsSource = VertexShader.SourceCode.Replace("%Defines%", defineText.ToString());
            foreach (ShaderCommand command in order)
                foreach (ShaderCommandCodeFragment fragment in command.ShaderCodeFragments.Values)
                {
                    if (!fragment.HasAdditionalInclusionTags)
                        continue;
                    foreach (string tag in fragment.AdditionalInclusionTags)
                    {
                        if (!VertexShader.InclusionTags.Contains(tag))
                            continue;
                        string marker = "/* Inclusion-Tag:" + tag + " */";
                        vsSource = vsSource.Replace(marker, marker + Environment.NewLine + Substitute(fragment.PreambleSourceCode, command));
                    }
                }
            Resource.VertexShaderSource = vsSource;
            Resource.VertexShaderEntry = "vs_main";

            // Samplers
            Resource.Sampler_PS.Clear();
            HashSet<string> samplerNames = new HashSet<string>();
            foreach (ShaderCommand command in order)
            {
                if (command.HasAttribute("SamplerHint"))
                {
                    string hint = command.GetAttribute("SamplerHint");
                    ShaderCommandProperty engineName = command.GetPropertyByName("EngineName");
                    ShaderCommandProperty textureFile = command.GetPropertyByName("TextureFile");
                    StateGroupSampler sampler = new StateGroupSampler();
                    sampler.SamplerName = engineName != null ? engineName.Value : hint;
                    sampler.eTextureType = (TextureType_e)Enum.Parse(typeof(TextureType_e), hint);
                    sampler.CustomTextureFilename = textureFile != null ? textureFile.Value : "";
                    if (samplerNames.Add(sampler.SamplerName))
                        Resource.Sampler_PS.Add(sampler);
                }
                if (command.InternalSamplers != null)
                    foreach (List<StateGroupSampler> samplers in command.InternalSamplers.Values)
                        foreach (StateGroupSampler sampler in samplers)
                            if (samplerNames.Add(sampler.SamplerName))
                                Resource.Sampler_PS.Add(sampler);
            }

            // Previews of the touched commands
            foreach (ShaderCommand command in order)
            {
                if (!command.Touched && !ForceRegenerationForAllNodes)
                    continue;
                ShaderCommandOutput output = null;
                foreach (NodePin pin in command.Pins)
                    if (pin.IsOutput)
                    {
                        output = pin as ShaderCommandOutput;
                        break;
                    }
                if (output == null)
                {
                    command.PreviewShaderSource = "";
                    continue;
                }
                List<ShaderCommand> upstream = GetCommandsInConnectionOrder(command);
                command.PreviewShaderSource = PreviewBaseSource.Replace("%Defines%", defineText.ToString())
                    .Replace("%GlobalDefinitions%", globalText).Replace("%PreviewCode%", GetPixelShaderCode(upstream))
                    .Replace("%PreviewResult%", Patch(Substitute(output.ShaderConnectionFragment, command), GetPinType(output), PREVIEW_TYPE));
            }

            foreach (Node node in _Graph.Nodes)
                node.Touched = false;

            if (ShaderChanged != null)
                ShaderChanged(new ShaderChangedEventArgs(Resource));
        }

        /// <summary>
        /// Returns all commands of the graph, each after the commands connected to its inputs
        /// </summary>
        private List<ShaderCommand> GetCommandsInConnectionOrder()
        {
            List<ShaderCommand> order = new List<ShaderCommand>();
            HashSet<Node> visited = new HashSet<Node>();
            foreach (Node node in _Graph.Nodes)
                Visit(node, visited, order);
            return order;
        }

        /// <summary>
        /// Returns the command and the commands it depends on, in connection order
        /// </summary>
        private List<ShaderCommand> GetCommandsInConnectionOrder(ShaderCommand Command)
        {
            List<ShaderCommand> order = new List<ShaderCommand>();
            Visit(Command, new HashSet<Node>(), order);
            return order;
        }

        private void Visit(Node Node, HashSet<Node> Visited, List<ShaderCommand> Order)
        {
            // A node is marked before its inputs are followed, so a cycle ends here
            if (!Visited.Add(Node))
                return;
            foreach (NodePin pin in Node.Pins)
            {
                NodePin output;
                if (pin.IsInput && _Graph.Connections.TryGetValue(pin, out output) && output.Owner != null)
                    Visit(output.Owner, Visited, Order);
            }
            ShaderCommand command = Node as ShaderCommand;
            if (command != null)
                Order.Add(command);
        }

        private string GetPixelShaderCode(List<ShaderCommand> Commands)
        {
            StringBuilder code = new StringBuilder();
            foreach (ShaderCommand command in Commands)
            {
                ShaderCommandCodeFragment fragment = command.GetShaderCodeFragment(PIXEL_SHADER_FRAGMENT);
                if (fragment != null && fragment.PreambleSourceCode.Length > 0)
                    code.AppendLine(Substitute(fragment.PreambleSourceCode, command));
            }
            return code.ToString();
        }

        /// <summary>
        /// Replaces the placeholders of a fragment of the given command
        /// </summary>
        private string Substitute(string Text, ShaderCommand Command)
        {
            if (string.IsNullOrEmpty(Text))
                return "";
            return Regex.Replace(Text, @"%(ID|In|Prop|Type)(?:\.([^%]+))?%", match =>
            {
                string name = match.Groups[2].Value;
                switch (match.Groups[1].Value)
                {
                    case "ID":
                        return _IDs.ContainsKey(Command) ? _IDs[Command] : "n";
                    case "In":
                        return GetInputExpression(Command, name);
                    case "Prop":
                        ShaderCommandProperty prop = Command.GetPropertyByName(name);
                        return prop != null && prop.Value != null ? prop.Value : "";
                    default:
                        foreach (NodePin pin in Command.Pins)
                            if (pin.Name == name)
                                return GetPinType(pin);
                        return match.Value;
                }
            });
        }

        /// <summary>
        /// The expression an input receives: the connected output's fragment converted to the input's type,
        /// else the input's default value
        /// </summary>
        private string GetInputExpression(ShaderCommand Command, string InputName)
        {
            ShaderCommandInput input = Command.GetInputByName(InputName);
            if (input == null)
                return "0";
            NodePin connected;
            ShaderCommandOutput output = _Graph.Connections.TryGetValue(input, out connected) ? connected as ShaderCommandOutput : null;
            if (output == null || !(output.Owner is ShaderCommand))
                return input.DefaultValue.Length > 0 ? input.DefaultValue : "0";
            string expression = Substitute(output.ShaderConnectionFragment, (ShaderCommand)output.Owner);
            return Patch(expression, GetPinType(output), GetPinType(input));
        }

        /// <summary>
        /// Converts an expression of one type to another with the factory's patch code; "%Value%" in the
        /// patch code stands for the expression. Without patch code the expression stays as it is.
        /// </summary>
        private string Patch(string Expression, string From, string To)
        {
            if (From == To || !_Factory.ContainsPatchCode(From, To))
                return Expression;
            return _Factory.GetPatchCode(From, To).Replace("%Value%", "(" + Expression + ")");
        }

        /// <summary>
        /// The pin's type; while it may still take several types, the preferred one of them
        /// </summary>
        private string GetPinType(NodePin Pin)
        {
            return Pin.CurrentType.Length > 0 ? Pin.CurrentType : _Factory.GetPreferredType(Pin.ValidTypes);
        }

        private static ValueType_e GetValueType(string Type)
        {
            switch (Type)
            {
                case "float2": return ValueType_e.VT_FLOAT2;
                case "float3": return ValueType_e.VT_FLOAT3;
                case "float4": return ValueType_e.VT_FLOAT4;
                case "float4x4": return ValueType_e.VT_FLOAT4X4;
                case "texture": return ValueType_e.VT_TEXTURE;
                default: return ValueType_e.VT_FLOAT;
            }
        }

        private static void AddUnique(List<string> List, string Value)
        {
            if (!List.Contains(Value))
                List.Add(Value);
        }
    }
}
