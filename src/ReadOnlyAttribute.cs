using System;

// Marks a field shown but not editable in the inspector.
public class ReadOnlyAttribute : Attribute
{
}
