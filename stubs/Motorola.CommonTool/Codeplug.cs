// Stand-in of the CPS host (Motorola.CommonTool), which cannot be had: a plain in-memory codeplug
// document, whose nodes are found by path and whose virtual fields call the bound functions.
using System;
using System.Collections.Generic;
namespace Motorola.CommonTool.DL.Interface
{
    public class Document : IDocument
    {
        private readonly Dictionary<string, object> data = new Dictionary<string, object>();
        public Document()
        {
            Top = new Node("", this, null);
        }
        public Node Top { get; }
        public string Language { get; set; }
        public RadioInfor RadioInfor { get; } = new RadioInfor();
        public void IOCodePlugData<T>(string key, ref T value, bool write)
        {
            if (write)
            {
                data[key] = value;
            }
            else if (data.TryGetValue(key, out object stored))
            {
                value = (T)stored;
            }
        }
    }
    public class Node : INode
    {
        private readonly Node parent;
        private readonly List<Node> children = new List<Node>();
        public Node(string name, IDocument document, Node parent)
        {
            Name = name;
            Document = document;
            this.parent = parent;
            Cursor = parent == null ? new int[0] : parent.Cursor;
        }
        public string Name { get; }
        public IDocument Document { get; }
        public INode Parent => parent;
        public int[] Cursor { get; set; }
        public IReadOnlyList<Node> Children => children;
        public INode GetChild(string name) => children.Find(c => c.Name == name);
        public INode GetSet(string path) => Find(path);
        public IField GetField(string path) => Find(path) as IField;
        private Node Find(string path)
        {
            Node node = this;
            while (path.StartsWith("/") && node.parent != null)
            {
                node = node.parent;
            }
            foreach (string name in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
            {
                node = node?.GetChild(name) as Node;
            }
            return node;
        }
        private T Attach<T>(T node) where T : Node
        {
            children.Add(node);
            return node;
        }
        public Node AddNode(string name) => Attach(new Node(name, Document, this));
        public RecSet AddSet(string name, int count) => Attach(new RecSet(name, Document, this, count));
        /// <summary>A plain field holding value, or a virtual one bound to a getter and / or setter.</summary>
        public Field Add(string name, object value = null, Func<IField, object> get = null, Action<IField, object> set = null)
        {
            return Attach(new Field(name, Document, this) { CPValue = value, Getter = get, Setter = set });
        }
    }
    public class RecSet : Node, IRecSet
    {
        public RecSet(string name, IDocument document, Node parent, int count) : base(name, document, parent)
        {
            for (int i = 0; i < count; ++i)
            {
                AddNode(i.ToString()).Cursor = new[] { i };
            }
        }
        public IField this[int record, string name] => Children[record].GetChild(name) as IField;
    }
    public class Field : Node, IRangeField, IStrField, IListField
    {
        private object value;
        public Field(string name, IDocument document, Node parent) : base(name, document, parent)
        {
        }
        public Func<IField, object> Getter { get; set; }
        public Action<IField, object> Setter { get; set; }
        /// <summary>The choices of a list field, as the host gives them.</summary>
        public string[] Choices { get; set; }
        public object CPValue
        {
            get => Getter == null ? value : Getter(this);
            set
            {
                this.value = value;
                Setter?.Invoke(this, value);
            }
        }
        long IRangeField.Value => Convert.ToInt64(CPValue);
        string IStrField.Value => Convert.ToString(CPValue);
        public int AbsIndex => Convert.ToInt32(value);
        public string SelChoice => Choices[AbsIndex];
    }
}
