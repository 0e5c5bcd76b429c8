// Stand-in for the MonoMod.Cil part of MonoMod (no package of it is served here): only what the
// mod calls, handing on to Mono.Cecil.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Mono.Cecil;
using Mono.Cecil.Cil;

namespace MonoMod.Cil;

public enum MoveType { Before, After }

public class ILContext {
    public delegate void Manipulator(ILContext il);

    public readonly MethodDefinition Method;
    // The methods behind the calls that EmitDelegate added.
    internal readonly Dictionary<MethodReference, MethodInfo> Delegates = new();

    public ILContext(MethodDefinition method) => Method = method;
}

public class ILCursor {
    private readonly ILContext context;
    public int Index;

    public ILCursor(ILContext context) => this.context = context;

    private Mono.Collections.Generic.Collection<Instruction> Instrs => context.Method.Body.Instructions;

    public bool TryGotoNext(MoveType moveType, params Func<Instruction, bool>[] predicates) {
        for (int i = Index; i + predicates.Length <= Instrs.Count; i++) {
            if (predicates.Select((match, j) => match(Instrs[i + j])).All(matched => matched)) {
                Index = moveType == MoveType.After ? i + predicates.Length : i;
                return true;
            }
        }
        return false;
    }

    public void Emit(OpCode opcode) => Instrs.Insert(Index++, Instruction.Create(opcode));

    public void EmitDelegate<T>(T cb) where T : Delegate {
        // Only cb.Method is called, and its target is ignored. MonoMod's EmitDelegate also
        // supports delegates that capture a target.
        MethodReference method = context.Method.Module.ImportReference(cb.Method);
        context.Delegates[method] = cb.Method;
        Instrs.Insert(Index++, Instruction.Create(OpCodes.Call, method));
    }
}

public static class ILPatternMatchingExt {
    public static bool MatchLdstr(this Instruction instr, string value) =>
        instr.OpCode == OpCodes.Ldstr && (string)instr.Operand == value;
}
