// Stand-in for the host's API (Autodesk.Revit.DB assemblies): an assembly instance and its member elements.
// The host gives each unique assembly a type of its own (and names the instance by it); the stand-in keeps
// the instance's name and its members only, read from and saved to the model file (ModelXml). Disassembling
// deletes the instance and its views (AssemblyViews) and leaves its members.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>An assembly: model elements gathered into one unit, each element in at most one assembly.</summary>
    public class AssemblyInstance : Element
    {
        private List<ElementId> members = new List<ElementId>();

        internal override IEnumerable<XYZ> LocationPoints() => members.Select(Document.GetElement).Where(e => e != null).SelectMany(e => e.LocationPoints());

        /// <summary>The ids of the assembly's members.</summary>
        public ICollection<ElementId> GetMemberIds() => members.ToList();

        /// <summary>
        /// Makes <paramref name="memberIds"/> the assembly's members in place of the ones it has; needs an open
        /// transaction. The elements must be model elements of the document, in no other assembly, and at least one.
        /// </summary>
        public void SetMemberIds(ICollection<ElementId> memberIds)
        {
            List<ElementId> newMembers = CheckMembers(Document, memberIds, nameof(memberIds), this);
            Replace(newMembers);
        }

        /// <summary>
        /// Gathers <paramref name="assemblyMemberIds"/> into a new assembly, of the category "Assemblies", named
        /// "Assembly N" with the first N that no assembly's name takes; needs an open transaction. The elements must
        /// be model elements of the document, in no other assembly, and at least one; the naming category must be
        /// the category of one of them.
        /// </summary>
        public static AssemblyInstance Create(Document document, ICollection<ElementId> assemblyMemberIds, ElementId namingCategoryId)
        {
            if (document == null || namingCategoryId == null)
            {
                throw new ArgumentNullException(document == null ? nameof(document) : nameof(namingCategoryId));
            }
            List<ElementId> members = CheckMembers(document, assemblyMemberIds, nameof(assemblyMemberIds), null);
            if (!members.Any(id => document.GetElement(id).Category?.Id == namingCategoryId))
            {
                throw new ArgumentException("The naming category should match one of the member element categories.", nameof(namingCategoryId));
            }
            document.RequireTransaction();
            var names = new HashSet<string>(document.Elements.OfType<AssemblyInstance>().Select(a => a.Name));
            int number = Enumerable.Range(1, names.Count + 1).First(n => !names.Contains("Assembly " + n));
            var assembly = new AssemblyInstance { Category = document.GetCategory("Assemblies"), members = members };
            assembly.Name = "Assembly " + number;
            document.AddNew(assembly);
            return assembly;
        }

        /// <summary>
        /// Breaks up the assembly: deletes it and its views, and leaves its members in the model, in no assembly;
        /// needs an open transaction, whose rollback brings the assembly back. Gives the ids of the members.
        /// </summary>
        public ICollection<ElementId> Disassemble()
        {
            if (!IsValidObject)
            {
                throw new InvalidOperationException("The assembly is no longer in its document.");
            }
            Document.RequireTransaction();
            List<ElementId> freed = members.ToList();
            foreach (View view in Document.Elements.OfType<View>().Where(v => v.AssociatedAssemblyInstanceId == Id).ToList())
            {
                if (view.IsValidObject)
                {
                    Document.Delete(view.Id);
                }
            }
            Document.RemoveAlone(this);
            return freed;
        }

        internal bool HasMember(ElementId id) => members.Contains(id);

        /// <summary>Takes a deleted element out of the members; gives whether any are left.</summary>
        internal bool Drop(ElementId id)
        {
            Replace(members.Where(m => m != id).ToList());
            return members.Count > 0;
        }

        /// <summary>Deleting the assembly deletes its members and its views, as in the host.</summary>
        internal override bool Owns(Element other) => members.Contains(other.Id) || (other is View view && view.AssociatedAssemblyInstanceId == Id);

        internal override void ReadAttributes(Func<string, string> attribute) =>
            members = (attribute("Members") ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(id => new ElementId(int.Parse(id, CultureInfo.InvariantCulture))).ToList();

        internal override void WriteAttributes(Action<string, object> attribute) => attribute("Members", string.Join(",", members.Select(m => m.IntegerValue)));

        /// <summary>Refuses a model file whose assemblies name a member that is not in it, or an element twice.</summary>
        internal static void CheckModel(Document document)
        {
            var seen = new HashSet<ElementId>();
            foreach (AssemblyInstance assembly in document.Elements.OfType<AssemblyInstance>())
            {
                ElementId wrong = assembly.members.FirstOrDefault(id => document.GetElement(id) == null || !seen.Add(id));
                if (wrong != null)
                {
                    throw new InvalidDataException($"Assembly {assembly.Id} names member {wrong}, which the model does not hold or another assembly holds.");
                }
            }
        }

        private void Replace(List<ElementId> newMembers)
        {
            List<ElementId> old = members;
            Document.Changing(() => members = old);
            members = newMembers;
        }

        /// <summary>The distinct ids of <paramref name="ids"/>, once they are found fit to be the members of <paramref name="assembly"/> (null for a new one).</summary>
        private static List<ElementId> CheckMembers(Document document, ICollection<ElementId> ids, string paramName, AssemblyInstance assembly)
        {
            if (ids == null)
            {
                throw new ArgumentNullException(paramName);
            }
            List<ElementId> members = ids.Distinct().ToList();
            if (members.Count == 0)
            {
                throw new ArgumentException("An assembly needs at least one member.", paramName);
            }
            foreach (ElementId id in members)
            {
                Element element = document.GetElement(id);
                if (element == null || !IsModelElement(element))
                {
                    throw new ArgumentException($"Element {id} is not a model element of the document, so it cannot be a member of an assembly.", paramName);
                }
                AssemblyInstance other = document.AssemblyOf(id);
                if (other != null && other != assembly)
                {
                    throw new ArgumentException($"Element {id} is a member of assembly {other.Id} already.", paramName);
                }
            }
            return members;
        }

        /// <summary>Whether an element may be a member: not a type, family, view, level, plane, assembly, sheet set or view-owned (annotation) element.</summary>
        private static bool IsModelElement(Element element) =>
            !(element.IsElementType || element is Family || element is View || element is Level || element is ReferencePlane || element is AssemblyInstance || element is ViewSheetSet)
            && element.OwnerViewId == ElementId.InvalidElementId;
    }

    public partial class Document
    {
        /// <summary>The assembly that has the element <paramref name="id"/> as a member; null when none has.</summary>
        internal AssemblyInstance AssemblyOf(ElementId id) => elements.Values.OfType<AssemblyInstance>().FirstOrDefault(a => a.HasMember(id));

        /// <summary>Deletes the element without the elements that depend on it (a disassembled assembly without its members).</summary>
        internal void RemoveAlone(Element element)
        {
            Changing(() => elements[element.Id] = element);
            elements.Remove(element.Id);
        }

        /// <summary>Takes a deleted element out of its assembly, and deletes the assembly when no member is left.</summary>
        private void LeaveAssembly(Element element, List<ElementId> deleted)
        {
            AssemblyInstance assembly = AssemblyOf(element.Id);
            if (assembly != null && !assembly.Drop(element.Id))
            {
                Remove(assembly, deleted);
            }
        }
    }
}
