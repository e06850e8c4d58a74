/*
 * Holds a designer-filled table of upgradeable parameters and turns a parameter number plus a
 * level into a value, reached through the lazily found Instance; BotController reads its speed,
 * acceleration and turning from it.
 */
using UnityEngine;

public class Ability : MonoBehaviour
{
    private static Ability instance;
    public static Ability Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<Ability>();
            }

            return instance;
        }
    }

    [System.Serializable]
    public class Posib
    {
        [SerializeField]
        public int numberPeremInShop;//Номер соотвествующего параметра в магазине
        [SerializeField]
        public string name;//Имя параметра
        [SerializeField]
        public int baseValue;//Базовое значение
        [SerializeField]
        public int[] valuePerLevelPersent;//Таблица процентного изменения параметров
        [SerializeField]
        public int persentAdd;//Или расчетное процентное изменение параметров
        [SerializeField]
        public bool levelByTable;//Какой метод выбираем
    }
    /// <summary>
    /// CheckParam searches these in order, and the first entry whose numberPeremInShop matches
    /// wins.
    /// </summary>
    public Posib[] abilitys;


    public float CheckParam(int paramNumber, int level)
    {
        // Negative levels are clamped to 0, so they read the first table entry or add no percent.
        level = level >= 0 ? level : 0;

        foreach (var ability in abilitys)
        {
            if (paramNumber == ability.numberPeremInShop)
            {
                if (ability.levelByTable)
                {
                    // Integer maths truncates before the float return: 150 percent of 7 gives 1050
                    // / 100 = 10.
                    return (ability.valuePerLevelPersent[level]) * ability.baseValue / 100;
                }
                else
                {
                    // The float cast keeps the fraction: persentAdd 10 at level 3 on base 20 gives
                    // (0.3 + 1) * 20 = 26.
                    return ((float)ability.persentAdd * level / 100 + 1) * ability.baseValue;
                }
            }
        }
        // With no matching entry the result is 0.
        return 0;
    }

    void Start()
    {
    }

    void Update()
    {

    }
}
