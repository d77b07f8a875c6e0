using UnityEngine;

public static class Constants {

    /// <summary>
    /// Master resolution the UI is laid out for; AspectRatioFixer scales against it.
    /// </summary>
    public static float MASTER_RESOLUTION_X = 640;
    public static float MASTER_RESOLUTION_Y = 960;

    public static int PUZZLE_LEVELS_WORLD = 100;
    public static int ARCADE_LEVELS = 100;
    public static int SURVIVOR_LEVELS = 1;

    public static float BUBBLE_SPEED = 1140f; //Unidades por segundo

    /// <summary>
    /// Hexagonal packing: each bubble has six neighbours, one every 60 degrees in
    /// ADJACENT_BUBBLES_ANGLES.
    /// </summary>
    public static int NUMBER_ADJACENT_BUBBLES = 6;
    public static int NUMBER_BALLS_FIRED = 5;
	/// <summary>
	/// Must keep NUMBER_ADJACENT_BUBBLES entries.
	/// </summary>
	public static float[] ADJACENT_BUBBLES_ANGLES= new float[6]{0, 60, 120, 180,240,300};

    public static string _bannerAdUnitIdMovil = "YOUR_AD_UNIT_ID_PHONE";
    public static string _bannerAdUnitIdTablet = "YOUR_AD_UNIT_ID_TABLET";
    public static string _bannerAdUnitIdMovil1 = "YOUR_AD_UNIT_ID_PHONE_1";
    public static string _bannerAdUnitIdMovil2 = "YOUR_AD_UNIT_ID_PHONE_2";
    public static string _bannerAdUnitIdMovil3 = "YOUR_AD_UNIT_ID_PHONE_3";


    public static int MAX_NUM_REBOUNDS = 7;
    public static int MIN_NUM_LINES_ARCADE = 6;
    public static float MIN_POSY_ARCADE = 530;
    public static float MIN_POSY_SURVIVOR = 530;

    public static float POSY_ACTIVAR_PAJAROS = 315;
    public static float POSY_DESACTIVAR_PAJAROS = 415;

    public static float RADIUS_BUBBLE = 23;

    public static float LEVEL_DOWN_STANDARD = 4.5f;
    public static float LEVEL_DOWN_QUICK = 33.75f;

    public static float SEGUNDOS_POR_LEVEL_SURVIVOR = 40; //Cantidad de segundos para incrementar la velocidad Modo Survivor
    public static float SEGUNDOS_POR_LINEA_INICIAL = 15; //Cantidad de segundos para que baje una linea

    public static float VELOCIDAD_INICIAL_LEVEL = 4.5f; //Velocidad con la que empiezan las esferas en cada nivel

    /// <summary>
    /// The four starting chances sum to 100: 2 + 57 + 1 + 40.
    /// </summary>
    public static float PORC_INICIAL_ESPECIALES = 2f; //Probabilidad para las esferas COLOR_ALL al inicio
    public static float PORC_INICIAL_NORMALES = 57f; //Probabilidad para las esferas COLOR_ONE al inicio
    public static float PORC_INICIAL_REFORZADAS = 1f; //Probabilidad para las esferas COLOR_DOUBLE al inicio
    public static float PORC_INICIAL_ESPACIOS = 40f; //Probabilidad para los espacios vacios al inicio

    public static float LINEAS_POR_LEVEL_INICIAL = 2;

    public static float PORC_INICIAL_DESTRUCTIVAS = 1.7f; //Probabilidad para las esferas DESTRUCCION al inicio

    /// <summary>
    /// These three starting chances also sum to 100: 80 + 15 + 5.
    /// </summary>
    public static float PORC_INICIAL_MULTI = 80; //Probabilidad para las esferas PyC-PuyPuy al inicio
    public static float PORC_INICIAL_OBSTACULO = 15; //Probabilidad para las esferas obstaculo al inicio
    public static float PORC_INICIAL_GOMA = 5; //Probabilidad para las esferas GOMA al inicio

    public static int COLORES_INICIALES = 4;


    public static float AUMENTO_SEGUNDOS_LEVEL = 1.1764706f;

    public static float AUMENTO_VELOCIDAD = 0.18747f; //Que aumenta en cada level

    /// <summary>
    /// Per-level steps of this group sum to about zero (0.563 - 0.633 + 0.462 - 0.380), so the four
    /// chances keep totalling 100 as levels rise.
    /// </summary>
    public static float PORC_AUMENTO_ESPECIALES = 0.56329113f; //El % de aumento en las esferas COLOR ALL
    public static float PORC_AUMENTO_NORMALES = -0.6329114f; //el % de aumento en las esferas COLOR ONE
    public static float PORC_AUMENTO_REFORZADAS = 0.4620253f; //el % de aumento en las esferas COLOR DOUBLE
    public static float PORC_AUMENTO_ESPACIOS = -0.37974682f; //el % de aumento en los espacios vacios

    /// <summary>
    /// -0.606 + 0.303 + 0.303 = 0, keeping this group's total at 100.
    /// </summary>
    public static float PORC_AUMENTO_MULTI = -0.6060606f; //El % de aumento en las esferas PyC-PuyPuy al cambiar de level
    public static float PORC_AUMENTO_OBSTACULO = 0.3030303f; //El % de aumento en las esferas Obstaculo al cambiar de level
    public static float PORC_AUMENTO_GOMA = 0.3030303f; //El % de aumento en las esferas GOMA al cambiar de level

    public static float PORC_AUMENTO_DESTRUCTIVAS = -0.007322176f; //El % de aumento en las esferas Destruccion al cambiar de level

    /// <summary>
    /// Each level lowers seconds per line by 1/17, e.g. 15 falls to about 14.94 after one level.
    /// </summary>
    public static float SEGUNDOS_POR_LINEA_AUMENTO = -0.05882353f; //El aumento en 'segundos por linea' al cambiar de level

    public static int COLORES_AUMENTO_CADA_LEVEL = 30;

    public static float LINEAS_POR_LEVEL_AUMENTO = 0.033613447f;

    /// <summary>
    /// Keys for PlayerPrefsX; renaming one loses the value saved under the old key.
    /// </summary>
    public static string PREF_FIRST_INITIALIZATION = "FirstInitialization";
    public static string PREF_COLORBLIND_ACTIVATED = "Colorblind";
    public static string PREF_MUSIC_ACTIVATED = "Music";
    public static string PREF_SOUND_ACTIVATED = "Sound";

}
