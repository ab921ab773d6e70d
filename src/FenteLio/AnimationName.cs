/*
 * Animation names in lower snake case. The communication animations are numbered 1 to 5, and each
 * number also has a communication_finish variant.
 */
namespace FenteLio
{
    public enum AnimationName
    {
        idle,
        watering,
        look_menu,
        place,
        skin_ship,
        ill,
        sleep,
        communication_1,
        communication_2,
        communication_3,
        communication_4,
        communication_5,
        communication_finish_1,
        communication_finish_2,
        communication_finish_3,
        communication_finish_4,
        communication_finish_5,
    }
}
