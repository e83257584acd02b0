// The namespaces src imports as its own. None of the types their importers use lives in them.
namespace AssemblyCSharp { }
namespace DataMng { }
namespace GameDB { }
namespace ObveRel { }
namespace TS { }
namespace jsonObject { }
