// Namespaces of the maker's library that src/ imports but takes no type from.
namespace EduSoft.Json { }
namespace EduUtils.GameUtil.Highlighter { }
