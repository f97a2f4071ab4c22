/*
 * Wraps a label to create: required text, a color given as a name and value pair, and a list of
 * association strings. The color and the list start as empty instances, so neither is null unless
 * set so.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace SolsticeRestApi.Models
{
    public class CreateLabelPackage
    {
        public CreateLabelModel Label { get; set; }
    }

    public class CreateLabelModel
    {
        [Required]
        public string Text { get; set; } = "";

        public Color Color { get; set; } = new Color();

        public List<string> Associations { get; set; } = new List<string>();
    }

    public class Color
    {
        public string Name { get; set; } = "";
        public string Value { get; set; } = "";
    }
}
