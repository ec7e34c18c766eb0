// the page the Research window opens on
public enum UI_RESEARCH_PAGE_STATUS
{
    RESEACRH_LIST_PAGE = 0,
    RESEARCH_DETAIL_PAGE = 2,
}
