// Stand-in for the Fungus library: a flowchart's variables and the Command that a flowchart runs.
using System.Collections.Generic;
using UnityEngine;

namespace Fungus;

public class Variable
{
    public string key;
}

public class BooleanVariable : Variable
{
    public bool value;
}

public class IntegerVariable : Variable
{
    public int value;
}

public class Flowchart : MonoBehaviour
{
    public List<Variable> variables = new List<Variable>();

    public T GetVariable<T>(string key) where T : Variable
    {
        return variables.Find(v => v.key == key) as T;
    }
}

public class Command : MonoBehaviour
{
    bool executing;

    // The flowchart runs the command here and goes on once the command calls Continue.
    public void Execute()
    {
        executing = true;
        OnEnter();
    }

    public virtual void OnEnter()
    {
    }

    public virtual void Continue()
    {
        executing = false;
    }

    public bool IsExecuting()
    {
        return executing;
    }
}
