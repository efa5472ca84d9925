/*
 * Compiles C# source text into an in-memory assembly and calls one method from it by reflection.
 * ExecuteCode builds a new assembly through BuildAssembly on every call. For a static call it
 * looks up the type; otherwise it creates an instance. It then returns whatever the method
 * returns.
 */
using System;
using System.Reflection;
using System.CodeDom.Compiler;
using System.Text;

using ELTERIX.Engine.Exceptions;

namespace ELTERIX.Engine.Core
{
    public class ScriptingEngine
    {
        private Assembly BuildAssembly(string code)
        {
            CompilerParameters para = new CompilerParameters();
            para.GenerateExecutable = false;
            para.GenerateInMemory = true;
            // Scripts are compiled by the v3.5 C# compiler against only these five assemblies
            // besides the core library.
            para.ReferencedAssemblies.Add("System.dll");
            para.ReferencedAssemblies.Add("System.Windows.Forms.dll");
            para.ReferencedAssemblies.Add("Tao.OpenGl.dll");
            para.ReferencedAssemblies.Add("ELTERIX.Engine.dll");
            para.ReferencedAssemblies.Add("ELTERIX.Effects.dll");

            CompilerResults res = new Microsoft.CSharp.CSharpCodeProvider
                 (new System.Collections.Generic.Dictionary<string,
                 string>(){{"CompilerVersion","v3.5"}}).CompileAssemblyFromSource(para, code);

            // Warnings alone do not stop compilation. Once any error exists, every entry is
            // joined, one per line as "Line row,column : text", into a single
            // ELTERIXScriptingException, so nothing runs.
            if (res.Errors.HasErrors)
            {
                StringBuilder strB = new StringBuilder("Script Compiler Errors :\r\n");
                foreach (CompilerError err in res.Errors)
                    strB.AppendFormat("Line {0},{1}\t: {2}\n",
                          err.Line, err.Column, err.ErrorText);
                throw new ELTERIXScriptingException(strB.ToString());
            }

            return res.CompiledAssembly;
        }

        public object ExecuteCode(string code,
            string fullClassName, string methodName,
            bool isStatic, params object[] args)
        {
            object returnedValue = null;
            Assembly asm = BuildAssembly(code);

            object instance = null;
            Type type = null;
            if (isStatic)
                type = asm.GetType(fullClassName);
            else
            {
                // The instance path needs a public parameterless constructor, and fullClassName
                // must include the namespace.
                instance = asm.CreateInstance(fullClassName);
                type = instance.GetType();
            }

            MethodInfo meth = type.GetMethod(methodName);
            try
            {
                returnedValue = meth.Invoke(instance, args);
            }
            catch (TargetInvocationException e)
            {
                // Invoke wraps anything the script throws, so the innermost exception is rethrown
                // and callers see the script's own exception type.
                throw e.GetBaseException();
            }
            return returnedValue;
        } 
    }
}
