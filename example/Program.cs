/*
 * Runs the game from a line-based command script. Main registers the scene setup, loads the
 * loading scene, then echoes and dispatches each input line through Run, printing any exception as
 * an error line so the session goes on. Most commands name an object, which Find resolves;
 * Component picks a script on it by type name, and Call or Access reach a method or member by
 * reflection. Convert turns words into the declared type, Guess infers one for untyped SendMessage
 * arguments, and Format prints results.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The host program, in place of the engine's player: it loads the game's first scene, steps
/// frames and reads commands from standard input, one a line, delivering a player's input and
/// calling the scripts as the scene's UI wiring would. None of the game's logic lives here.
/// </summary>
public static class Program
{
    /// <summary>
    /// Both public and private instance members, so scripts' private fields and methods are
    /// reachable; static members are not matched.
    /// </summary>
    const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

    public static void Main()
    {
        SceneSetup.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene("scene_loading");

        string Line;
        while ((Line = Console.ReadLine()) != null)
        {
            List<string> Words = Split(Line);
            // Blank lines and lines starting with # are skipped without an echo.
            if (Words.Count == 0 || Words[0].StartsWith("#"))
                continue;
            Console.WriteLine("> " + Line.Trim());
            try
            {
                Run(Words);
            }
            catch (Exception Error)
            {
                // Reflection wraps what the script threw in TargetInvocationException, possibly
                // more than once; peeling it reports the script's own exception.
                while (Error is TargetInvocationException && Error.InnerException != null)
                    Error = Error.InnerException;
                Console.WriteLine("error: " + Error.GetType().Name + ": " + Error.Message);
            }
        }
    }

    static void Run(List<string> Words)
    {
        switch (Words[0])
        {
            case "frames":
                Step(int.Parse(Words[1]));
                break;
            case "wait":
                // Seconds become whole frames, rounded up: with a frame time of 0.02, wait 0.05
                // gives 2.5 and so 3 frames, and wait 0 steps none.
                Step((int)Math.Ceiling(float.Parse(Words[1], CultureInfo.InvariantCulture) / EngineHost.FrameTime));
                break;
            case "key":
                // The key must be spelled as a KeyCode member, case included.
                EngineHost.SetKeyUp((KeyCode)Enum.Parse(typeof(KeyCode), Words[1]));
                break;
            case "axis":
                EngineHost.SetAxis(Words[1], (float)Convert(Words[2], typeof(float)));
                break;
            case "tilt":
                // Given as x,y,z; a pair like 0.2,-0.5 leaves z at 0.
                EngineHost.SetAcceleration((Vector3)Convert(Words[1], typeof(Vector3)));
                break;
            case "send":
                // Only a fourth word is passed, typed by Guess; further words are ignored.
                if (Words.Count > 3)
                    Find(Words[1]).SendMessage(Words[2], Guess(Words[3]));
                else
                    Find(Words[1]).SendMessage(Words[2]);
                break;
            case "call":
                Call(Find(Words[1]), Words[2], Words.Skip(3).ToList());
                break;
            case "set":
            case "get":
                // get passes null so nothing is written; set writes the fourth word and then
                // prints the value read back.
                Access(Find(Words[1]), Words[2], Words[0] == "set" ? Words[3] : null);
                break;
            case "screen":
                foreach (GameObject Obj in EngineHost.Objects)
                {
                    UILabel CurLabel = Obj.GetComponent<UILabel>();
                    // Lists each active object whose label has text, with line breaks shown as |
                    // so each label fits one output line.
                    if (Obj.activeInHierarchy && CurLabel != null && CurLabel.text != "")
                        Console.WriteLine("  " + Obj.name + ": " + CurLabel.text.Replace("\n", " | "));
                }
                break;
            default:
                Console.WriteLine("unknown command: " + Words[0]);
                break;
        }
    }

    static void Step(int Frames)
    {
        for (int i = 0; i < Frames; i++)
            EngineHost.Step();
    }

    static List<string> Split(string Line)
    {
        List<string> Words = new List<string>();
        int i = 0;
        while (i < Line.Length)
        {
            if (char.IsWhiteSpace(Line[i]))
            {
                i++;
                continue;
            }
            // A quoted word keeps its quotes, so it is always read as text.
            int End = Line[i] == '"' ? Line.IndexOf('"', i + 1) + 1 : Line.IndexOfAny(new[] { ' ', '\t' }, i);
            // Either search gives -1 when it finds nothing (an unclosed quote yields -1 + 1 = 0),
            // so the word runs to the end of the line; a quoted word ends right after its closing
            // quote.
            if (End <= 0)
                End = Line.Length;
            Words.Add(Line.Substring(i, End - i));
            i = End;
        }
        return Words;
    }

    static GameObject Find(string Name)
    {
        // Several objects may share a name: an active one is preferred, and among equals OrderBy
        // keeps the order of EngineHost.Objects, so the first wins.
        GameObject Found = EngineHost.Objects.Where(Obj => Obj.name == Name).OrderBy(Obj => Obj.activeInHierarchy ? 0 : 1).FirstOrDefault();
        if (Found == null)
            throw new ArgumentException("no object named " + Name);
        return Found;
    }

    static object Component(GameObject Obj, string TypeName)
    {
        if (TypeName == "GameObject")
            return Obj;
        // The component type is known only as a string, so the parameterless generic
        // GetComponent<T>() is built and invoked by reflection.
        object Found = typeof(GameObject).GetMethod("GetComponent", Type.EmptyTypes).MakeGenericMethod(FindType(TypeName)).Invoke(Obj, null);
        if (Found == null)
            throw new ArgumentException(Obj.name + " has no " + TypeName);
        return Found;
    }

    static Type FindType(string TypeName)
    {
        foreach (Assembly CurAssembly in new[] { typeof(SceneSetup).Assembly, typeof(GameObject).Assembly, typeof(UILabel).Assembly })
        {
            // Assemblies are tried in the order listed, and the first top-level type with that
            // simple name wins; nested types are never matched.
            Type Found = CurAssembly.GetTypes().FirstOrDefault(CurType => CurType.Name == TypeName && !CurType.IsNested);
            if (Found != null)
                return Found;
        }
        throw new ArgumentException("no component type " + TypeName);
    }

    static void Call(GameObject Obj, string Target, List<string> Args)
    {
        string[] Parts = Target.Split('.');
        object Owner = Component(Obj, Parts[0]);
        // Takes the first method of that name that accepts at least the given number of words with
        // every later parameter optional; parameter types are not compared. Foo(int a, bool b =
        // false) matches one or two words.
        MethodInfo Method = Owner.GetType().GetMethods(Members).FirstOrDefault(CurMethod => CurMethod.Name == Parts[1] && CurMethod.GetParameters().Length >= Args.Count && CurMethod.GetParameters().Skip(Args.Count).All(Param => Param.HasDefaultValue));
        if (Method == null)
            throw new ArgumentException(Parts[0] + " has no method " + Parts[1] + " taking " + Args.Count + " arguments");
        ParameterInfo[] Params = Method.GetParameters();
        object[] Values = Params.Select((Param, i) => i < Args.Count ? Convert(Args[i], Param.ParameterType) : Param.DefaultValue).ToArray();
        object Result = Method.Invoke(Owner, Values);
        if (Method.ReturnType != typeof(void) && !typeof(IEnumerator).IsAssignableFrom(Method.ReturnType))
            Console.WriteLine("  = " + Format(Result));
    }

    /// <summary>
    /// Reads or writes a field or property path such as SaveDataManager.PlayerAnalytics.TotalCrashes;
    /// a number in the path indexes a list, a key's name a dictionary.
    /// </summary>
    static void Access(GameObject Obj, string Path, string NewValue)
    {
        string[] Parts = Path.Split('.');
        object Owner = Component(Obj, Parts[0]);
        for (int i = 1; i < Parts.Length; i++)
        {
            bool IsLast = i == Parts.Length - 1;
            int Index;
            // An index step continues before the write below, so set on a path ending in an index
            // only reads it.
            if (int.TryParse(Parts[i], out Index))
            {
                Owner = ((IList)Owner)[Index];
                continue;
            }
            IDictionary Entries = Owner as IDictionary;
            if (Entries != null)
            {
                // Keys match by their text, so enum or number keys can be named; First throws when
                // none matches.
                Owner = Entries[Entries.Keys.Cast<object>().First(Key => Key.ToString() == Parts[i])];
                continue;
            }
            // Fields are looked up type by type up the base chain, because a base class's private
            // field is not returned from the derived type; properties are tried only when no field
            // matches, DeclaredOnly so the nearest declaration wins.
            FieldInfo Field = FindMember(Owner.GetType(), CurType => CurType.GetField(Parts[i], Members));
            PropertyInfo Property = Field == null ? FindMember(Owner.GetType(), CurType => CurType.GetProperty(Parts[i], Members | BindingFlags.DeclaredOnly)) : null;
            if (Field == null && Property == null)
                throw new ArgumentException(Owner.GetType().Name + " has no member " + Parts[i]);
            Type MemberType = Field != null ? Field.FieldType : Property.PropertyType;
            if (IsLast && NewValue != null)
            {
                object Converted = Convert(NewValue, MemberType);
                if (Field != null)
                    Field.SetValue(Owner, Converted);
                else
                    Property.SetValue(Owner, Converted);
            }
            // After a write the member is read back, so the printed value is what it now holds.
            Owner = Field != null ? Field.GetValue(Owner) : Property.GetValue(Owner);
        }
        Console.WriteLine("  " + Path + " = " + Format(Owner));
    }

    static T FindMember<T>(Type OwnerType, Func<Type, T> Get) where T : class
    {
        for (Type CurType = OwnerType; CurType != null; CurType = CurType.BaseType)
        {
            T Found = Get(CurType);
            if (Found != null)
                return Found;
        }
        return null;
    }

    /// <summary>
    /// A SendMessage argument has no declared type here, so it is read from its form; a bare word
    /// names an object, handed on as its Collider when it has one, as the physics would.
    /// </summary>
    static object Guess(string Word)
    {
        // The checks run in this order: a quoted word is text, true or false a bool, a word with
        // commas a vector (1,2 gives Vector2, 1,2,3 gives Vector3), a number a float even when
        // whole, anything else an object name.
        if (Word.StartsWith("\""))
            return Word.Trim('"');
        if (Word == "true" || Word == "false")
            return Word == "true";
        if (Word.Contains(","))
            return Convert(Word, Word.Split(',').Length == 2 ? typeof(Vector2) : typeof(Vector3));
        float Number;
        if (float.TryParse(Word, NumberStyles.Float, CultureInfo.InvariantCulture, out Number))
            return Number;
        GameObject Obj = Find(Word);
        Collider ObjCollider = Obj.GetComponent<Collider>();
        return ObjCollider != null ? (object)ObjCollider : Obj;
    }

    static object Convert(string Word, Type Target)
    {
        if (Target == typeof(string))
            return Word.Trim('"');
        if (Target.IsEnum)
            return Enum.Parse(Target, Word);
        if (Target == typeof(Vector2) || Target == typeof(Vector3))
        {
            float[] Values = Word.Split(',').Select(Value => float.Parse(Value, CultureInfo.InvariantCulture)).ToArray();
            // A missing z becomes 0, and the Vector2 cast drops z, so 1,2,3 read as a Vector2
            // gives (1, 2); fewer than two values throw.
            Vector3 Result = new Vector3(Values[0], Values[1], Values.Length > 2 ? Values[2] : 0.0f);
            return Target == typeof(Vector2) ? (object)(Vector2)Result : Result;
        }
        if (typeof(UnityEngine.Object).IsAssignableFrom(Target))
            return Target == typeof(GameObject) ? Find(Word) : Component(Find(Word), Target.Name);
        if (Target == typeof(LayerMask))
            return (LayerMask)int.Parse(Word);
        // Other types go through ChangeType with the invariant culture, so 0.5 parses with a dot
        // on any system.
        return System.Convert.ChangeType(Word, Target, CultureInfo.InvariantCulture);
    }

    static string Format(object Value)
    {
        // A destroyed engine object compares equal to null through its overloaded ==, so it prints
        // null instead of a name.
        if (Value == null || (Value is UnityEngine.Object && (UnityEngine.Object)Value == null))
            return "null";
        if (Value is UnityEngine.Object)
            return ((UnityEngine.Object)Value).name;
        // Checked before IEnumerable, since a string would otherwise print as a list of
        // characters.
        if (Value is string)
            return (string)Value;
        if (Value is IEnumerable)
            return "[" + string.Join(", ", ((IEnumerable)Value).Cast<object>().Select(Format)) + "]";
        if (Value is float)
            return ((float)Value).ToString(CultureInfo.InvariantCulture);
        return Value.ToString();
    }
}
