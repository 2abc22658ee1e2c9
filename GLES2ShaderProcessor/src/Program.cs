/*
 * Passes the last two arguments, shader path then table path, to the processor, printing any
 * exception and returning 1.
 */
using System;

namespace GLES2ShaderProcessor
{
    class Program
    {
        static int Main(string[] args)
        {
            try
            {
                // With fewer than two arguments this index throws, giving exit code 1.
                string InputFile = args[args.Length - 2];
                string OutputFile = args[args.Length - 1];
                GLES2ShaderProcessor Processor = new GLES2ShaderProcessor(InputFile, OutputFile, args);
                Processor.Process();
            }
            catch (Exception Ex)
            {
                Console.Out.Write("{0}\n{1}", Ex.Message, Ex.StackTrace);
                return 1;
            }
            return 0;
        }
    }
}
