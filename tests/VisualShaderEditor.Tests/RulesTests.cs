/*
 * Tests the shader editor's rules through the PluginFixture helpers (NewShader, Add, Connect,
 * Controller), which drive the live EditorPlugin graph. The first four tests start a new named
 * shader, add nodes by their definition names, and connect pins by name. They then read the result
 * back from the pins, the graph or the controller's generated pixel shader source and effect
 * parameters. The factory tests build a ShaderCommandFactory straight from SCD.xml in the data
 * directory. The broken-definition cases write a one-command file into ProjectDir and expect the
 * constructor to throw.
 */
using System;
using System.Collections.Generic;
using System.IO;
using NodeSystem.Model;
using NUnit.Framework;
using VisualShaderEditor.ShaderSpecialization;
using static VisualShaderEditor.Tests.PluginFixture;

namespace VisualShaderEditor.Tests
{
    /// <summary>The rules the jobs rest on: connection validity, type inference, code generation, parsing of the definitions.</summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class RulesTests
    {
        [Test]
        public void ConnectionsFollowTypesAndPatchCode()
        {
            NewShader("Types");
            ShaderCommand color = Add("Color"), add = Add("Add"), uv = Add("Texture Coordinate"), texture = Add("Texture");
            Graph graph = EditorPlugin.Instance.Graph;

            // the generic Add takes the colour's type on all its pins
            Connect(color, "Result", add, "A");
            Assert.That(add.GetOutputByName("Result").CurrentType, Is.EqualTo("float4"));
            // B is still unconnected, yet its valid types have already narrowed to the single type
            // inferred from A.
            Assert.That(add.GetInputByName("B").ValidTypes, Is.EqualTo(new[] { "float4" }));

            // float2 to float2 connects, float4 to float2 has no patch code and is refused
            Connect(uv, "UV", texture, "UV");
            // PinsConnected asks the graph whether the link exists, so the test checks the outcome
            // and does not rely on anything Connect returns.
            Assert.That(graph.PinsConnected(uv.GetOutputByName("UV"), texture.GetInputByName("UV")), Is.True);
            // Connect is called the same way as for an accepted link. A refused link shows up only
            // as a missing link in the graph.
            Connect(color, "Result", texture, "UV");
            Assert.That(graph.PinsConnected(color.GetOutputByName("Result"), texture.GetInputByName("UV")), Is.False);

            // an output never connects to an output
            Assert.That(Controller.OverrideConnectionValidity(color.GetOutputByName("Result"), add.GetOutputByName("Result")), Is.False);
        }

        [Test]
        public void SmallGraphGeneratesCodeInConnectionOrder()
        {
            NewShader("Code");
            ShaderCommand output = Add("Output"), multiply = Add("Multiply"), constant = Add("Constant"), texture = Add("Base Texture");
            // The value is set as the string "0.5". In the generated code it appears as
            // (0.5).xxxx, widened to four components to match the float4 texture sample it is
            // multiplied with.
            constant.GetPropertyByName("Value").Value = "0.5";
            Connect(texture, "Color", multiply, "A");
            Connect(constant, "Result", multiply, "B");
            Connect(multiply, "Result", output, "Color");

            string code = Controller.ShaderResource.PixelShaderSource;
            // Variable names are the output pin name plus _n and an index. Here the texture is n0
            // and the multiply n2, although they were added fourth and second, so the numbering
            // does not follow the Add order.
            string sample = "float4 Color_n0 = tex2D(TT_COLOR, In.UV0);";
            string product = "float4 Result_n2 = Color_n0 * (0.5).xxxx;";
            Assert.That(code, Does.Contain("sampler2D TT_COLOR;"));
            // Requiring an index greater than zero, not just a match, also checks that the sample
            // line is not the first text in the source.
            Assert.That(code.IndexOf(sample), Is.GreaterThan(0));
            // Each statement must come after the variables it reads: the sample, then the product,
            // then the assignment to Result.
            Assert.That(code.IndexOf(product), Is.GreaterThan(code.IndexOf(sample)));
            Assert.That(code.IndexOf("Result = Result_n2;"), Is.GreaterThan(code.IndexOf(product)));
            // There is one sampler because the graph has one texture node.
            Assert.That(Controller.ShaderResource.Sampler_PS.Count, Is.EqualTo(1));
        }

        [Test]
        public void ExposedParametersBecomeEffectParameters()
        {
            NewShader("Params");
            ShaderCommand parameter = Add("Color Parameter");
            Connect(parameter, "Result", Add("Output"), "Color");
            // A new parameter node gets a generated name, Color followed by digits, such as
            // Color1. The test reads the name back instead of assuming a number.
            Assert.That(parameter.GetPropertyByName("ParameterName").Value, Does.Match("^Color[0-9]+$"));
            string name = parameter.GetPropertyByName("ParameterName").Value;

            // Parameter[0] is the only exposed parameter in this new shader, and it is cast to
            // reach Name and DefaultValue.
            ShaderEditorBase.Shader.ShaderEffectParam effectParam = (ShaderEditorBase.Shader.ShaderEffectParam)Controller.ShaderEffect.Parameter[0];
            Assert.That(effectParam.Name, Is.EqualTo(name));
            // The default is written as comma-separated components, four ones for the float4
            // colour.
            Assert.That(effectParam.DefaultValue, Is.EqualTo("1,1,1,1"));
            // The parameter is declared as a float4 global and assigned to Result directly, with
            // no node variable between them.
            Assert.That(Controller.ShaderResource.PixelShaderSource, Does.Contain("float4 " + name + ";").And.Contain("Result = " + name + ";"));
        }

        [Test]
        public void OnlyOneOutputNodePerShader()
        {
            NewShader("OneOutput");
            Assert.That(Add("Output"), Is.Not.Null);
            // A second Output is refused by Add returning null, not by an exception. This matches
            // the MaxInstances of 1 checked in the factory test.
            Assert.That(Add("Output"), Is.Null);
        }

        [Test]
        public void FactoryReadsTheDefinitions()
        {
            // The factory reads the definitions file itself, so this test does not need the open
            // shader.
            ShaderCommandFactory factory = new ShaderCommandFactory(Path.Combine(Controller.GetDataDirectory(), "SCD.xml"));
            ShaderCommand add = factory.CreateShaderCommand("Add");
            Assert.That(add.RuleSet.Rules.Count, Is.EqualTo(4));
            Assert.That(add.GetAttribute("UsageHint"), Is.EqualTo("Forward,Deferred,Particle"));
            Assert.That(add.GetAttribute("OutputInfo"), Is.EqualTo("PerPixel"));
            // The fragment keeps its %In.A% and %In.B% placeholders as written in the definitions;
            // they are not filled in when the file is read.
            Assert.That(add.GetShaderCodeFragment("PixelShader").PreambleSourceCode, Does.Contain("%In.A% + %In.B%"));
            // Each call creates a new command, so two nodes of the same kind never share pins or
            // properties.
            Assert.That(factory.CreateShaderCommand("Add"), Is.Not.SameAs(add));
            Assert.That(factory.CreateShaderCommand("Output").MaxInstances, Is.EqualTo(1));
            // Of float and float3, the preferred type is the wider float3.
            Assert.That(factory.GetPreferredType(new List<string> { "float", "float3" }), Is.EqualTo("float3"));
            // Patch code is looked up by direction. float to float4 exists, but float4 to float2
            // does not, which is why the colour-to-UV link in the first test is refused.
            Assert.That(factory.ContainsPatchCode("float", "float4"), Is.True);
            Assert.That(factory.ContainsPatchCode("float4", "float2"), Is.False);
        }

        /// <summary>
        /// Each case is one faulty Command element and a substring of the error message the factory
        /// must produce.
        /// </summary>
        [TestCase("<Command name=\"X\"><Output name=\"R\" /><RuleSet><Rule><Condition for=\"R\" value=\"float\" /></Rule></RuleSet></Command>", "has no shader fragment")]
        [TestCase("<Command name=\"X\"><Input name=\"A\" /><RuleSet /></Command>", "has no rules")]
        [TestCase("<Command name=\"X\"><Input name=\"A\" /><RuleSet inherits=\"Missing\" /></Command>", "non existant RuleSet")]
        public void FactoryRejectsBrokenDefinitions(string command, string message)
        {
            string file = Path.Combine(ProjectDir, "broken.xml");
            // The command is wrapped in the root element, so only that command is faulty.
            File.WriteAllText(file, "<ShaderCommandDefinitions>" + command + "</ShaderCommandDefinitions>");
            // Assert.Catch accepts any exception type; only the message text is checked.
            Exception e = Assert.Catch(() => new ShaderCommandFactory(file));
            Assert.That(e.Message, Does.Contain(message));
        }
    }
}
