/*
 * Wraps a single UnityEngine.Color value in a class that script calls can construct, read and
 * combine. Scripts build one from numbers, another Color, an HTML colour string or a named preset,
 * and convert it back to the engine type through the implicit operator. Every arithmetic, preset,
 * conversion and interpolation member returns a new wrapper made by the explicit operator, so its
 * inputs are left unchanged. Only the r, g, b, a setters and the indexer setter change an existing
 * instance.
 */
namespace ZALVETIX.Common.Scripting.API.Objects
{
  using global::Assets._Project.Scripts.Common.Scripting.Utility;
  using Jint.Native;
  using Jint.Native.Error;
  using Jint.Runtime;
  using UnityEngine;

  public class Color
  {
    // Constructor
    public Color()
    {
      // A default UnityEngine.Color is all zeros, so this starts as transparent black (0, 0, 0,
      // 0).
      this.color = new UnityEngine.Color();
    }

    /// <summary>
    /// The three-argument engine constructor sets alpha to 1.
    /// </summary>
    public Color(float r, float g, float b)
    {
      this.color = new UnityEngine.Color(r, g, b);
    }

    public Color(float r, float g, float b, float a)
    {
      this.color = new UnityEngine.Color(r, g, b, a);
    }

    public Color(Color col)
    {
      // UnityEngine.Color is a struct, so this copies the value and later edits to either wrapper
      // stay separate. A null col throws NullReferenceException.
      this.color = col.color;
    }

    public Color(params JsValue[] jsParameters)
    {
      // No arguments gives the same zero colour as the parameterless constructor.
      if (jsParameters == null || jsParameters.Length == 0)
      {
        this.color = new UnityEngine.Color();
        return;
      }
      var overloadMatcher = new OverloadMatcher(jsParameters);
      object[] parameters;
      // The four-float form is tried before the three-float form. Each Match call returns the
      // converted values, or null when the arguments don't fit that shape.
      if ((parameters = overloadMatcher.Match<float, float, float, float>()) != null)
      {
        // Each matched element is unboxed as a double and then narrowed to float.
        this.color = new UnityEngine.Color((float)(double)parameters[0],
                                           (float)(double)parameters[1],
                                           (float)(double)parameters[2],
                                           (float)(double)parameters[3]);
      }
      else if ((parameters = overloadMatcher.Match<float, float, float>()) != null)
      {
        this.color = new UnityEngine.Color((float)((double)parameters[0]),
                                           (float)(double)parameters[1],
                                           (float)(double)parameters[2]);
      }
      else if ((parameters = overloadMatcher.Match<Color>()) != null)
      {
        // The cast back to UnityEngine.Color copies the struct, so the source Color is not shared.
        this.color = (UnityEngine.Color)(Color)parameters[0];
      }
      else
      {
        throw new JavaScriptException(
          ScriptManager.Instance.Engine.Intrinsics.Error,
          "Invalid parameters: class Color Constructor accepts either a <float, float, float> or <float, float, float, float>  "
        );
      }
    }

    public static Color fromRGBA(float r, float g, float b, float a)
    {
      // This is just the instantiate function having a value to return
      return new Color
      {
        r = r,
        g = g,
        b = b,
        a = a
      };
    }

    public static Color fromRGB(float r, float g, float b)
    {
      // Alpha is 1, so the result is opaque.
      return new Color
      {
        r = r,
        g = g,
        b = b,
        a = 1,
      };
    }

    public static Color fromHtmlString(string htmlString)
    {
      UnityEngine.Color color;
      // An unparsable string gives null rather than an exception, so callers must check the
      // result.
      if (UnityEngine.ColorUtility.TryParseHtmlString(htmlString, out color))
      {
        return (Color)color;
      }

      return null;
    }

    public static explicit operator Color(UnityEngine.Color color)
    {
      // This is just the instantiate function having a value to return
      return new Color
      {
        color = color
      };
    }

    public static implicit operator UnityEngine.Color(Color colour)
    {
      // A null colour throws NullReferenceException here.
      return colour.color;
    }

    // static properties

    public static Color red
    {
      get
      {
        // Each read builds a new wrapper, so a script that edits Color.red.r does not change later
        // reads of red.
        return (Color)UnityEngine.Color.red;
      }
    }

    public static Color blue
    {
      get
      {
        return (Color)UnityEngine.Color.blue;
      }
    }

    public static Color green
    {
      get
      {
        return (Color)UnityEngine.Color.green;
      }
    }

    public static Color black
    {
      get
      {
        return (Color)UnityEngine.Color.black;
      }
    }

    public static Color clear
    {
      get
      {
        return (Color)UnityEngine.Color.clear;
      }
    }

    public static Color cyan
    {
      get
      {
        return (Color)UnityEngine.Color.cyan;
      }
    }

    public static Color gray
    {
      get
      {
        return (Color)UnityEngine.Color.gray;
      }
    }

    public static Color grey
    {
      get
      {
        return (Color)UnityEngine.Color.grey;
      }
    }

    public static Color magenta
    {
      get
      {
        return (Color)UnityEngine.Color.magenta;
      }
    }

    public static Color white
    {
      get
      {
        return (Color)UnityEngine.Color.white;
      }
    }

    public static Color yellow
    {
      get
      {
        return (Color)UnityEngine.Color.yellow;
      }
    }

    /// <summary>
    /// The value being wrapped. Because it is a struct field rather than a property, the setters
    /// below change it in place.
    /// </summary>
    private UnityEngine.Color color;

    public float r
    {
      get
      {
        return color.r;
      }

      set 
      {
        // Assigning to the field's component updates the stored colour directly. Through a
        // property getter it would update only a temporary copy.
        this.color.r = value;
      }
    }

    public float g
    {
      get
      {
        return color.g;
      }

      set 
      {
        this.color.g = value;
      }
    }

    public float b
    {
      get
      {
        return color.b;
      }

      set 
      {
        this.color.b = value;
      }
    }

    public float a
    {
      get
      {
        return color.a;
      }

      set 
      {
        this.color.a = value;
      }
    }

    public Color gamma
    {
      get
      {
        // The converted value goes into a new wrapper, and this colour stays unchanged.
        return (Color)color.gamma;
      }
    }

    public float grayscale
    {
      get
      {
        return color.grayscale;
      }
    }

    public Color linear
    {
      get
      {
        return (Color)color.linear;
      }
    }

    public float maxColourComponent
    {
      get
      {
        return color.maxColorComponent;
      }
    }

    // Static functions

    public static Color add(Color colourA, Color colourB)
    {
      // The sum is taken per component, including alpha, and is not clamped. For example, (0.5,
      // 0.5, 0.5, 1) + (0.5, 0, 0, 1) gives (1, 0.5, 0.5, 2).
      return (Color)(colourA.color + colourB.color);
    }

    public static Color subtract(Color colorA, Color colorB)
    {
      return (Color)(colorA.color - colorB.color);
    }

    public static Color multiply(Color color, float factor)
    {
      return (Color)(color.color * factor);
    }

    public static Color divide(Color color, float divisor)
    {
      // A divisor of 0 follows float rules and gives infinities, or NaN for zero components.
      return (Color)(color.color / divisor);
    }

    public static Color scale(Color colorA, Color colorB)
    {
      // Multiplies per component. For example, (1, 0.5, 0, 1) scaled by (0.5, 0.5, 0.5, 1) gives
      // (0.5, 0.25, 0, 1).
      return (Color)(colorA.color * colorB.color);
    }

    public static bool equals(Color colorA, Color colorB)
    {
      // Compares r, g, b and a with exact float equality.
      return (colorA.r == colorB.r && colorA.g == colorB.g && colorA.b == colorB.b && colorA.a == colorB.a);
    }

    // Instance methods

    public float this[int index]
    {
      get
      {
        // Indices 0 to 3 map to r, g, b, a. Other values are rejected by the engine indexer.
        return color[index];
      }

      set
      {
        color[index] = value;
      }
    }

    public string toString()
    {
      return color.ToString();
    }

    public string toString(string format)
    {
      return color.ToString(format);
    }

    public static Color lerp(Color A, Color B, float t)
    {
      // t is clamped to [0, 1]. Black to white at t = 0.25 gives (0.25, 0.25, 0.25, 1).
      return (Color)UnityEngine.Color.Lerp(A.color, B.color, t);
    }

    public static Color lerpUnclamped(Color A, Color B, float t)
    {
      // t is not clamped. Components 0 and 1 at t = 1.5 give 1.5.
      return (Color)UnityEngine.Color.LerpUnclamped(A.color, B.color, t);
    }

    public static Color HSVToRGB(params JsValue[] jsParameters)
    {
      var overloadMatcher = new OverloadMatcher(jsParameters);
      object[] parameters;
      // The four-argument form is tried first. Its last matched value is unboxed as a bool.
      if ((parameters = overloadMatcher.Match<float, float, float, bool>()) != null)
      {
        return (Color)UnityEngine.Color.HSVToRGB((float)(double)parameters[0],
                                                 (float)(double)parameters[1],
                                                 (float)(double)parameters[2],
                                                 (bool)parameters[3]);
      }
      else if ((parameters = overloadMatcher.Match<float, float, float>()) != null)
      {
        return (Color)UnityEngine.Color.HSVToRGB((float)(double)parameters[0],
                                                 (float)(double)parameters[1],
                                                 (float)(double)parameters[2]);
      }

      throw new JavaScriptException(
        ScriptManager.Instance.Engine.Intrinsics.Error,
        "Invalid parameters: Colour::HSVToRGB accepts either a <float, float, float>, or <float, float, float, bool>.");
    }

    public static Color RGBToHSV(Color rgbColour)
    {
        float h, s, v;
        UnityEngine.Color.RGBToHSV(rgbColour.color, out h, out s, out v);
        // Hue, saturation and value are stored in r, g, b. The three-float constructor sets a to
        // 1, so the input's alpha is dropped. Pure red gives (0, 1, 1, 1).
        return new Color(h, s, v);
    }
  }
}
