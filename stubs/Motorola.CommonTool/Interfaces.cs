// Stand-in of the CPS host (Motorola.CommonTool), which cannot be had: the interfaces that the
// plug-in calls, with only the members that it calls.
namespace Motorola.CommonTool.DL.Interface
{
    public interface INode
    {
        IDocument Document { get; }
        IField GetField(string path);
        INode GetSet(string path);
        INode GetChild(string name);
    }
    public interface IField : INode
    {
        INode Parent { get; }
        int[] Cursor { get; }
        object CPValue { get; set; }
    }
    public interface IRangeField : IField
    {
        long Value { get; }
    }
    public interface IStrField : IField
    {
        string Value { get; }
    }
    public interface IListField : IField
    {
        int AbsIndex { get; }
        string SelChoice { get; }
    }
    public interface IRecSet : INode
    {
        IField this[int record, string name] { get; }
    }
    public interface IDocument
    {
        string Language { get; }
        RadioInfor RadioInfor { get; }
        void IOCodePlugData<T>(string key, ref T data, bool write);
    }
    public class RadioInfor
    {
        public string Model { get; set; }
        public string SN { get; set; }
        public string FirmwareVersion { get; set; }
        public string Version { get; set; }
    }
}
