/*
 * Runs the shader processor's private static Main through reflection on a shader file written into
 * a fresh temp folder, then reads back both the shader, which Main rewrites in place, and the
 * binary register table it writes. SetUp creates a uniquely named folder for each test and
 * TearDown deletes it recursively. As Entry reads it, the table is a 4-byte entry count followed
 * by 132-byte records, each a 128-byte null-padded ASCII name and a 4-byte register number.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using NUnit.Framework;

namespace GLES2ShaderProcessor.Tests
{
    [TestFixture]
    public class GLES2ShaderProcessorTests
    {
        string _Dir;

        [SetUp]
        public void SetUp()
        {
            _Dir = Path.Combine(Path.GetTempPath(), "gles2_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_Dir);
        }

        [TearDown]
        public void TearDown()
        {
            Directory.Delete(_Dir, true);
        }

        static int RunMain(params string[] args)
        {
            // Main is found as a non-public static method, so it is invoked by reflection with the
            // argument array wrapped as its single parameter, and its boxed int is unboxed as the
            // exit code.
            MethodInfo main = typeof(Program).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
            return (int)main.Invoke(null, new object[] { args });
        }

        int Run(string shaderText, out string[] lines, out byte[] table)
        {
            string shader = Path.Combine(_Dir, "test.hlsl");
            string output = Path.Combine(_Dir, "test.bin");
            File.WriteAllText(shader, shaderText);
            // Arguments follow the tool's command line: a /T switch with the ps_2_0 profile, then
            // the input shader and the output table path.
            int code = RunMain("/T", "ps_2_0", shader, output);
            lines = File.ReadAllLines(shader);
            // The table is null when Main wrote no output file, so a failed run does not throw
            // here.
            table = File.Exists(output) ? File.ReadAllBytes(output) : null;
            return code;
        }

        static (string Name, int Register) Entry(byte[] table, int index)
        {
            // Records start after the 4-byte count; for index 1 the offset is 4 + 132 = 136, the
            // name spans bytes 136 to 263 and the register is the int at 264.
            int offset = 4 + index * 132;
            string name = Encoding.ASCII.GetString(table, offset, 128).TrimEnd('\0');
            return (name, BitConverter.ToInt32(table, offset + 128));
        }

        [Test]
        public void MainRewritesDeclarationsAndWritesRegisterTable()
        {
            int code = Run("float4 Color : register(c3);\nsampler2D BaseTexture : register(s1);\nfloat4 main() : COLOR { return Color; }\n",
                out string[] lines, out byte[] table);

            Assert.AreEqual(0, code);
            // The constant keeps its declaration with the register clause stripped, while the
            // sampler is given a TEXUNIT semantic carrying its sampler register number.
            Assert.AreEqual("float4 Color ;", lines[0]);
            Assert.AreEqual("sampler2D BaseTexture  : TEXUNIT1;", lines[1]);
            Assert.AreEqual("float4 main() : COLOR { return Color; }", lines[2]);
            // Two declarations give 4 + 2 * 132 = 268 bytes.
            Assert.AreEqual(4 + 2 * 132, table.Length);
            Assert.AreEqual(2, BitConverter.ToInt32(table, 0));
            Assert.AreEqual(("Color", 3), Entry(table, 0));
            Assert.AreEqual(("BaseTexture", 1), Entry(table, 1));
        }

        [Test]
        public void ArrayConstantIsRecordedUnderItsBaseNameAndFirstRegisterIsKept()
        {
            // The same array is declared twice with different registers; only one entry, named
            // without its brackets and holding the first register, c10, is recorded.
            Run("float4 Bones[4] : register(c10);\nfloat4 Bones[4] : register(c20);\n", out string[] lines, out byte[] table);

            Assert.AreEqual("float4 Bones[4] ;", lines[0]);
            Assert.AreEqual(1, BitConverter.ToInt32(table, 0));
            Assert.AreEqual(("Bones", 10), Entry(table, 0));
        }

        [Test]
        public void CommentLinesAreLeftUntouched()
        {
            // A line starting with // is neither rewritten nor recorded, so the table holds a zero
            // count.
            Run("// float4 Old : register(c1);\n", out string[] lines, out byte[] table);

            Assert.AreEqual("// float4 Old : register(c1);", lines[0]);
            Assert.AreEqual(0, BitConverter.ToInt32(table, 0));
        }

        [Test, Timeout(30000)]
        public void MissingInputOrOutputFolderGivesExitCodeOneAndLeavesTheShader()
        {
            // Without the /T switch and with a shader that does not exist, Main returns 1.
            Assert.AreEqual(1, RunMain(Path.Combine(_Dir, "none.hlsl"), Path.Combine(_Dir, "out.bin")));

            string shader = Path.Combine(_Dir, "test.hlsl");
            File.WriteAllText(shader, "float4 Color : register(c0);\n");
            Assert.AreEqual(1, RunMain(shader, Path.Combine(_Dir, "missing", "out.bin")));
            // When the output folder does not exist Main returns 1 and the shader file keeps its
            // original text.
            Assert.AreEqual("float4 Color : register(c0);\n", File.ReadAllText(shader));
        }
    }
}
