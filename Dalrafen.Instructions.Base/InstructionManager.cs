/*
 * Keeps one process-wide current instruction and swaps it on request. LoadInstruction tries to
 * build the named instruction from a plug-in DLL listed in Instructions.config under the startup
 * folder. On success it uninitializes the old instruction and initializes the new one; otherwise
 * it falls back to the caller's default. Plug-in loading reads the section's Name and Dll keys,
 * finds a type implementing IInstruction and calls its (string, string, string) constructor.
 * GetInstructionNames lists configured sections for selection and always includes SCPI.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;

using BradaTia.Profile;
using BradaTia.Windows.Forms;

namespace Dalrafen.Instructions.Base
{
    public class InstructionManager
    {
        public static readonly string INSTRUCTIONS_CONFIG_PATH = 
                string.Format(@"{0}\Profile\Instructions.config", ApplicationEx.StartupPath);

        /// <summary>
        /// Set only by LoadInstruction, which uninitializes any previous value before replacing it.
        /// </summary>
        private static IInstruction _Instruction = null;
        /// <summary>
        /// 获取指令对象
        /// </summary>
        public static IInstruction Instruction
        {
            get
            {
                return _Instruction;
            }
            private set
            {
                _Instruction = value;
            }
        }

        /// <summary>
        /// All members are static, so no instances are created.
        /// </summary>
        private InstructionManager()
        {
        }

        /// <summary>
        /// 加载指定的指令，如果可加载，替换当前，否则使用指定的默认指令
        /// </summary>
        public static IInstruction LoadInstruction(string instructionName, IInstruction defaultInstruction)
        {
            // A successful plug-in load always wins, even over a current instruction of the same
            // name: the old one is torn down and the new instance initialized.
            IInstruction testInst = GetInstructionInstance(instructionName);
            if (testInst != null)
            {
                if (Instruction != null)
                {
                    Instruction.Uninitialize();
                }
                Instruction = testInst;
                Instruction.Initialize();
            }
            else
            {
                // defaultInstruction is dereferenced on this path, so it must be non-null.
                if (Instruction == null)
                {
                    Instruction = defaultInstruction;
                    Instruction.Initialize();
                }
                else
                {
                    // Names are compared case-insensitively, so a current "scpi" matches a default
                    // "SCPI". In that case the current instruction is kept and not reinitialized.
                    if (!Instruction.GetInstructionName().Equals(defaultInstruction.GetInstructionName(), 
                            StringComparison.InvariantCultureIgnoreCase))
                    {
                        Instruction.Uninitialize();
                        Instruction = defaultInstruction;
                        Instruction.Initialize();
                    }
                }
            }

            return Instruction;
        }

        private static IInstruction GetInstructionInstance(string instructionName)
        {
            IInstruction inst = null;
            // A null or empty name returns null, which sends LoadInstruction down the default
            // path.
            if (string.IsNullOrEmpty(instructionName)) return inst;

            iProfile profile = new iProfile(INSTRUCTIONS_CONFIG_PATH);
            // Missing keys give empty strings. An empty Dll value leaves dllPath as the startup
            // folder plus a backslash, which File.Exists rejects because it is not a file.
            string name = profile.GetValue(instructionName, "Name", "");
            string dll = profile.GetValue(instructionName, "Dll", "");
            string dllPath = string.Format(@"{0}\{1}", ApplicationEx.StartupPath, dll);

            if (!string.IsNullOrEmpty(dllPath) && File.Exists(dllPath))
            {
                Type typ = GetTypeFromAssembly(dllPath, typeof(IInstruction));
                if (typ != null)
                {
                    // Only types with a public (string, string, string) constructor are used, and
                    // the arguments follow BaseInstruction's constructor order.
                    ConstructorInfo ctor = typ.GetConstructor(new Type[] { typeof(string), typeof(string), typeof(string) });
                    if (ctor != null)
                    {
                        object[] args = new object[] { instructionName, name, dllPath };
                        inst = ctor.Invoke(args) as IInstruction;
                    }
                }
            }

            return inst;
        }

        /// <summary>
        /// Returns the first type in the assembly whose implemented interfaces include t, or null.
        /// Any load or type-resolution exception is swallowed and also yields null.
        /// </summary>
        private static Type GetTypeFromAssembly(string assemblyFile, Type t)
        {
            try
            {
                // 使用LoadFrom方法加载进程中的程序集
                Assembly asb = Assembly.LoadFrom(assemblyFile);

                // 取得程序集元数据中的全部类型
                Type[] types = asb.GetTypes();
                // If several types implement the interface, the one returned depends on the order
                // GetTypes lists them.
                foreach (Type type in types)
                {
                    // 使用GetInterfaces方法得到该类型实现的接口
                    Type[] interfaces = type.GetInterfaces();

                    // 遍历接口，如果与指定的接口类型相同，返回该类的类型
                    foreach (Type inter in interfaces)
                    {
                        if (inter == t)
                        {
                            // 返回该类类型
                            return type;
                        }
                    }
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// 获取指令设置中所有指令
        /// </summary>
        public static Dictionary<string, string> GetInstructionNames()
        {
            // SCPI is always offered, keyed by itself. A config section named SCPI with a
            // non-empty Name replaces its display text, and sections with an empty Name are left
            // out.
            Dictionary<string, string> names = new Dictionary<string, string>();
            names["SCPI"] = "SCPI";

            iProfile profile = new iProfile(INSTRUCTIONS_CONFIG_PATH);
            List<string> sections = profile.GetSections();
            foreach (string section in sections)
            {
                string name = profile.GetValue(section, "Name", "");
                if (!string.IsNullOrEmpty(name)) names[section] = name;
            }

            return names;
        }
    }
}
