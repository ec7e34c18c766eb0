// Where the store's items come from.
public class IapFromModel
{
    // the parameters of a promotion item's name: [instant_id][project_id][end_time]([product_id])
    public enum PROMOTE_AD
    {
        INSTANT_ID = 0,
        PROJECT_ID = 1,
        END_TIME = 2,
        PRODUCT_ID = 3,
    }
}
